/*
 * Plays through the places: fishing at the ocean, the storage room and its sliding puzzle, and the
 * kitchen. Fish walks from the morning out to the ocean for the fishing tests, and Moves turns a
 * solution string into drag commands. Reels are run as press, wait and release of a splotch, and
 * their results are told apart by the text lines they produce.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10, 13, 19 and 20: moving about, fishing, storage and the sliding puzzle, the kitchen.</summary>
public class PlaceTests : Play
{
    /// <summary>
    /// Space-separated moves, each written as the tile dragged from, a greater-than sign and the
    /// tile dragged to.
    /// </summary>
    private const string Solution = "2>3 18>10 29>28 28>27 5>13 3>4 10>2 27>26 13>21 4>5 5>6 2>3 26>18 18>10 24>25 25>26 21>13 26>27 " +
        "10>18 18>26 26>25 25>24 3>2 2>10 13>5 5>4 6>5 5>13 13>21 21>29 4>5 10>2 27>26 29>28 26>25 28>27 5>13 2>3 13>21 3>4 27>19 " +
        "19>11 11>10 4>3 25>26 21>13 26>27 10>18 18>26 26>25 3>2 2>10 13>5 27>28 10>18 5>4 4>3 28>20 20>12 12>4 4>5 5>6";

    /// <summary>
    /// Turns 2&gt;3 into drag tile2 tile3, one command per move.
    /// </summary>
    private static string[] Moves(string moves) => moves.Split(' ').Select(m => "drag tile" + m.Replace(">", " tile")).ToArray();

    [Fact]
    public void PuzzleBoxIsSolvedToItsDocuments()
    {
        ToStorageKey();
        Assert.True(Player.GetHasStorageKey());
        var storage = Go("toStorage", "puzzleBox");
        Assert.Contains("sound: door", storage);
        var intro = Read().Concat(Run("wait 0.6")).ToList();
        Assert.Contains("text: [fisherman] Oh. This is the puzzle box I got him. Didn't know he still had it.", intro);
        Assert.Contains("buttons: Reset | Return", intro);
        Assert.Contains("location: slidingPuzzle", intro);
        // Four moves slide the first piece and set the progress icon's x scale to 16/7, about
        // 2.2857, checked to four decimals.
        Assert.Contains("sound: woodSlide", Run(Moves(Solution).Take(4).ToArray()));
        Assert.Equal(16f / 7, Scene.ProgressIcon.localScale.x, 4);
        // The remaining moves solve the box: the unlock sound plays and every button is removed.
        var solved = Run(Moves(Solution).Skip(4).ToArray());
        Assert.Contains("sound: unlockBox", solved);
        Assert.Contains("buttons: none", solved);
        solved = Run("wait 1.1");
        Assert.Contains("overlay: solvedBox on solvedBox0", solved);
        Assert.Contains("overlay: solvedBox on solvedBox1", Read());
        Assert.Contains("overlay: solvedBox off", Output.TakeLast(3));
        Assert.Contains("location: storage", Output);
        // Once solved, the puzzle box goes straight to the solved overlay instead of the puzzle.
        Assert.Contains("overlay: solvedBox on solvedBox0", Go("puzzleBox"));
    }

    private void Fish()
    {
        ToMorning();
        Read();
        Go("toCentre", "toPier", "ocean");
    }

    [Fact]
    public void FishingReelsInFishAndGarbage()
    {
        Fish();
        Assert.Contains("text: [meta] [You can press T when fishing to read this tutorial again. Spend your time wisely.]", Read());
        // Six splotches appear on the water at the start.
        Assert.Equal(6, Splotches);
        var time = Minutes;
        Run("wait 5");
        // At the ocean five seconds move the clock 19 to 20 minutes, against 4 to 5 on the pier
        // below.
        Assert.InRange(Minutes - time, 19, 20);
        var drifting = Scene.Spawned().First().Object.transform;
        var before = drifting.position;
        Run("wait 0.5");
        // The first spawned object changes position within half a second, so splotches drift.
        Assert.NotEqual(before, drifting.position);
        Assert.Contains("text: [meta] [You can press T when fishing to read this tutorial again. Spend your time wisely.]", Run("key T").Concat(Read()));
        var outcomes = "";
        // Casts repeat up to thirty times until both a fish and garbage were seen; escapes are
        // allowed and simply cast again.
        for (var i = 0; i < 30 && !(outcomes.Contains("fish") && outcomes.Contains("garbage")); i++)
        {
            var splotch = Splotch();
            Run("press " + splotch.Name, "wait 0.5");
            // After half a second of holding, the ocean's first child is scaled between 0.01 and
            // 1.
            Assert.InRange(Scene.Ocean.transform.GetChild(0).localScale.x, 0.01f, 1);
            var reel = Run("wait 5.5", "release " + splotch.Name, "wait 1.2").Concat(Read()).ToList();
            var fish = Player.GetFish();
            if (reel.Contains("text: [fisherman] A successful catch!"))
            {
                Assert.Contains("overlay: reveal on reveal2", reel);
                outcomes += "fish";
            }
            else if (reel.Contains("text: [fisherman] Ugh. Garbage."))
            {
                Assert.Contains(reel, l => l is "overlay: reveal on reveal1" or "overlay: reveal on reveal3" or "overlay: reveal on reveal4");
                Assert.Contains("sound: fishFailure", reel);
                outcomes += "garbage";
            }
            else
            {
                Assert.Contains("text: [fisherman] Damn, whatever I caught just escaped while I was reeling!", reel);
            }
        }
        Assert.Contains("fish", outcomes);
        Assert.Contains("garbage", outcomes);
        // More than the morning's three fish shows that at least one catch was counted.
        Assert.True(Player.GetFish() > 3);
        var back = Run("click Return", "wait 0.5");
        Assert.Contains("location: pier", back);
        time = Minutes;
        Run("wait 5");
        Assert.InRange(Minutes - time, 4, 5);
    }

    [Fact]
    public void LettingGoEarlyLosesTheCatchAndFullFatigueAlwaysEscapes()
    {
        Fish();
        Read();
        var splotch = Splotch();
        // Releasing after 0.3 seconds loses whatever was hooked.
        Assert.Contains("text: [fisherman] I let go too soon and lost what I had hooked...", Run("press " + splotch.Name, "wait 0.3", "release " + splotch.Name).Concat(Read()));
        Player.Tire(100);
        // With fatigue at 100, five thirteen-second reels all escape with a weak splash, so the
        // outcome is not left to chance.
        for (var i = 0; i < 5; i++)
        {
            splotch = Splotch();
            var reel = Run("press " + splotch.Name, "wait 13", "release " + splotch.Name).Concat(Read()).ToList();
            Assert.Contains("sound: weakSplash", reel);
            Assert.Contains("text: [fisherman] Man, reeling is taking a while. I don't think I'll catch anything until I get some rest.", reel);
        }
    }

    [Fact]
    public void KitchenFridgeFeedsOnlyWithTheMayorsHerring()
    {
        ToMorning();
        Read();
        Go("toCentre", "toKitchen");
        // The fridge has nothing until the first mayor has handed over the herring.
        Assert.Contains("text: [fisherman] I don't have any food in my fridge.", Run("click fridge").Concat(Read()));
        LetTheFirstMayorIn();
        Go("toCentre", "toKitchen", "fridge");
        Assert.Contains("overlay: eatingFish on eatingFish", Output.TakeLast(5));
        var thoughts = Read();
        Assert.Contains("text: [fisherman] My thoughts wander as I eat.", thoughts);
        Assert.Contains("overlay: eatingFish off", thoughts);
    }
}
