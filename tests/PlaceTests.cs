using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10, 13, 19 and 20: moving about, fishing, storage and the sliding puzzle, the kitchen.</summary>
public class PlaceTests : Play
{
    private const string Solution = "2>3 18>10 29>28 28>27 5>13 3>4 10>2 27>26 13>21 4>5 5>6 2>3 26>18 18>10 24>25 25>26 21>13 26>27 " +
        "10>18 18>26 26>25 25>24 3>2 2>10 13>5 5>4 6>5 5>13 13>21 21>29 4>5 10>2 27>26 29>28 26>25 28>27 5>13 2>3 13>21 3>4 27>19 " +
        "19>11 11>10 4>3 25>26 21>13 26>27 10>18 18>26 26>25 3>2 2>10 13>5 27>28 10>18 5>4 4>3 28>20 20>12 12>4 4>5 5>6";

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
        Assert.Contains("sound: woodSlide", Run(Moves(Solution).Take(4).ToArray()));
        Assert.Equal(16f / 7, Scene.ProgressIcon.localScale.x, 4);
        var solved = Run(Moves(Solution).Skip(4).ToArray());
        Assert.Contains("sound: unlockBox", solved);
        Assert.Contains("buttons: none", solved);
        solved = Run("wait 1.1");
        Assert.Contains("overlay: solvedBox on solvedBox0", solved);
        Assert.Contains("overlay: solvedBox on solvedBox1", Read());
        Assert.Contains("overlay: solvedBox off", Output.TakeLast(3));
        Assert.Contains("location: storage", Output);
        Assert.Contains("overlay: solvedBox on solvedBox0", Go("puzzleBox"));
    }
}
