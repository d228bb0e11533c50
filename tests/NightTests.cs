/*
 * Plays through the night: sleep held on LeftControl, the dream, the intruder, death and the
 * checkpoint. Input.Hold keeps its keys down across later waits until it is called again with an
 * empty array, which wakes the player. Loops that wait for a sprite step 0.02 seconds at a time
 * and give up after 100000 steps, so a state that never comes fails the assert that follows rather
 * than hanging.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 14 to 18: sleeping, the intruder, death and the checkpoint, dreams, looking around from bed.</summary>
public class NightTests : Play
{
    [Fact]
    public void DreamWalksWithFootstepsAndFallsIntoTheDreamText()
    {
        ToFirstNight();
        // Fifty seconds of LeftControl sleep through to midnight and into the dream, where the
        // clock reads 00:00.
        var night = Run("hold LeftControl 50");
        Assert.Contains("location: dream", night);
        Assert.Equal("00:00", Time);
        // In the dream the cursor's first child is hidden and the cursor is locked; waking on day
        // four turns both back.
        Assert.False(Scene.Cursor.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var walk = Run("hold W 1.5");
        // One and a half seconds of W give three footsteps, one every half second, and the clock
        // stays at 00:00 while dreaming.
        Assert.Equal(3, walk.Count(l => l == "sound: footstep"));
        Assert.Equal("00:00", Time);
        var fall = Run("hold W 1", "wait 3");
        Assert.Contains("sound: dreamSplash", fall);
        Assert.Contains("location: brain", fall);
        var text = Read();
        Assert.Contains("text: [mayor] 'So. What do you say?'", text);
        Assert.Contains("location: bed", text);
        Assert.Contains("sound: wakeUp", text);
        Player.Tire(50);
        var fatigue = Player.GetFatigue();
        Run("wait 2");
        // Awake in bed, two seconds raise fatigue by at most one point after Tire(50).
        Assert.InRange(Player.GetFatigue() - fatigue, 0, 1);
        Run("wait 0.6", "click lamp", "click Exit Bed", "wait 0.5");
        var pier = Go("toCentre", "toPier").Concat(Read()).ToList();
        // EndsWith leaves out the bracketed speaker, so only the remark's wording is pinned.
        Assert.Contains(pier, l => l.EndsWith("] He walks into the water, fills it up, and heads back. What the hell is he doing?"));
        // A second visit to the pier gives no text, so the remark is shown once.
        Assert.DoesNotContain(Go("toCentre", "toPier"), l => l.StartsWith("text"));
    }

    [Fact]
    public void DeathSpeaksInItsColourThenOffersCheckpointAndRestart()
    {
        ToMorning();
        Read();
        LetTheFirstMayorIn();
        WaitUntil("05:00");
        Read();
        // SkipWhile starts the search at the death location, so earlier output cannot satisfy the
        // check.
        var death = Output.SkipWhile(l => !l.Contains("location: death")).ToList();
        Assert.Contains("text: [death] YOU", death);
        Assert.Equal("deathVoice", Scene.Voice.clip.name);
        Assert.Equal("none", Location);
        // The buttons come between 9.5 and 10.1 seconds after death.
        Assert.DoesNotContain("buttons: Checkpoint | Restart", Run("wait 9.5"));
        Assert.Contains("buttons: Checkpoint | Restart", Run("wait 0.6"));
        // Assert.Single asserts the bell appears exactly once among the lines of this click.
        Assert.Single(Run("click Checkpoint"), "sound: bell");
        // The checkpoint puts the day back to its morning: 06:00, three fish, no fatigue and no
        // herring, and 1.1 seconds later the clock reads 06:01 again.
        Assert.Equal("06:00", Time);
        Assert.Equal("3", Scene.FishText.text);
        Assert.Equal(0, Player.GetFatigue());
        Assert.False(Player.GetHasHerring());
        Read();
        Run("wait 1.1");
        Assert.Equal("06:01", Time);
    }

    [Fact]
    public void DayFourDreamStartsAtTheSecondSpotAndTheHookWakes()
    {
        ToDayFourDream();
        Assert.Equal(4, GameTime.GetDay());
        Assert.True(Scene.Locations["dream"].activeSelf);
        // The two-argument precision of 1 compares the x position rounded to one decimal place.
        Assert.Equal(100, Scene.PlayerMovement.transform.position.x, 1);
        var hook = Run("hold W 0.8", "wait 3");
        // Only these three sounds are kept, so the assert fixes their order while ignoring the
        // rest.
        Assert.Equal(new[] { "sound: whoosh", "sound: bloodExplosion", "sound: wakeUp" }, hook.Where(l => l is "sound: whoosh" or "sound: bloodExplosion" or "sound: wakeUp"));
        Assert.Contains("location: bed", hook);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Scene.Cursor.transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// The first child of the bed view shows the intruder's state through its sprite name:
    /// noIntruder, intruderDoorway or intruderWardrobe.
    /// </summary>
    private string Intruder => Scene.BedView.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name;

    [Fact]
    public void SleepingNeedsFishingFirstThenFadesAndRests()
    {
        ToMorning();
        Read();
        // Sleep is refused until one trip to the ocean has been made.
        Assert.Contains("text: [fisherman] I shouldn't sleep right now.", Run("click bed").Concat(Read()));
        Go("toCentre", "toPier", "ocean");
        Read();
        var bed = Go("Return", "toCentre", "toBedroom", "bed").Concat(Read()).ToList();
        Assert.Contains("location: bed", bed);
        Assert.Contains("buttons: Exit Bed", bed);
        Assert.Contains("text: [meta] [You can press T when in bed to read this tutorial again.]", bed);
        Assert.Contains("text: [meta] [You can press T when in bed to read this tutorial again.]", Run("key T").Concat(Read()));
        // Before the lamp is clicked, two seconds of LeftControl leave the player in bed.
        Run("hold LeftControl 2");
        Assert.Equal("bed", Location);
        Run("click lamp");
        Player.Tire(50);
        var fatigue = Player.GetFatigue();
        Input.Hold(new[] { KeyCode.LeftControl });
        // Sleep starts between 0.9 and 1.1 seconds of holding; at 0.9 the sleep blocker is already
        // up.
        Run("wait 0.9");
        Assert.Equal("bed", Location);
        Assert.True(Scene.SleepBlocker.activeSelf);
        Run("wait 0.2");
        Assert.Equal("none", Location);
        var minutes = Minutes;
        Run("wait 2");
        // Asleep, two seconds move the clock 7 to 8 minutes and lower fatigue by 8 to 9, against 1
        // to 2 minutes once awake below.
        Assert.InRange(Minutes - minutes, 7, 8);
        Assert.InRange(fatigue - Player.GetFatigue(), 8, 9);
        Input.Hold(new KeyCode[0]);
        Run("wait 0.1");
        Assert.Equal("bed", Location);
        minutes = Minutes;
        Run("wait 2");
        Assert.InRange(Minutes - minutes, 1, 2);
    }

    [Fact]
    public void FishingAfterADayOneCheckpointAllowsSleepAgain()
    {
        ToBed();
        WaitUntil("21:59");
        Run("wait 1.2");
        Read();
        Run("wait 3.1", "click Checkpoint");
        Read();
        Run("click lamp", "click Exit Bed");
        Read();
        Run("wait 0.5");
        Go("toCentre", "toPier", "ocean", "Return", "toCentre", "toBedroom");
        Assert.Contains("location: bed", Go("bed"));
    }

    [Fact]
    public void BedViewStepsWithinItsLimits()
    {
        ToWakingUp();
        // Each 0.2 second step moves the view by 16: -52, -36 and -20 lie one step apart, and the
        // longer waits stop at -20 and -100.
        Run("hover bedLeft", "wait 0.2");
        Assert.Equal(-52, Scene.BedView.position.x);
        Run("wait 1");
        Assert.Equal(-20, Scene.BedView.position.x);
        Run("unhover", "hover bedRight", "wait 0.2");
        Assert.Equal(-36, Scene.BedView.position.x);
        Run("wait 2");
        Assert.Equal(-100, Scene.BedView.position.x);
    }

    [Fact]
    public void IntruderMovesWhileAsleepAndIsHeldBackWhenSpotted()
    {
        ToBed();
        Input.Hold(new[] { KeyCode.LeftControl });
        for (var i = 0; i < 100000 && Intruder != "intruderDoorway"; i++)
        {
            Run("wait 0.02");
        }
        // When the intruder reaches the doorway the door is unlocked and the centre shows its open
        // sprite.
        Assert.False(Door.GetIsDoorLocked());
        Assert.Equal("centreOpenDay", Scene.Locations["centre"].GetComponent<SpriteRenderer>().sprite.name);
        Input.Hold(new KeyCode[0]);
        Run("wait 0.5");
        // Waking clears the intruder within half a second from the doorway.
        Assert.Equal("noIntruder", Intruder);
        Input.Hold(new[] { KeyCode.LeftControl });
        for (var i = 0; i < 100000 && Intruder == "noIntruder"; i++)
        {
            Run("wait 0.02");
        }
        Assert.Equal("intruderDoorway", Intruder);
        for (var i = 0; i < 100000 && Intruder == "intruderDoorway"; i++)
        {
            Run("wait 0.02");
        }
        Assert.Equal("intruderWardrobe", Intruder);
        Input.Hold(new KeyCode[0]);
        Run("wait 0.7");
        // From the wardrobe the intruder stays while the player is awake, and only looking left
        // for a second clears it.
        Assert.Equal("intruderWardrobe", Intruder);
        Run("hover bedLeft", "wait 1", "unhover");
        Assert.Equal("noIntruder", Intruder);
    }
}
