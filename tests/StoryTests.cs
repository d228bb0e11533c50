/*
 * Drives the game through the command helpers inherited from Play and checks the lines they return
 * (sounds, locations, overlays, text) against scene state. Each test first reaches a starting
 * point with a setup helper such as ToTitle, ToMeeting or ToDayFourDream. It then issues key
 * presses, holds, clicks and waits in order. The waits matter: delayed events only show up in the
 * lines of a later call. Some checks read shared scene objects directly, such as title children,
 * the audio mixer and the credit text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4, 5 and 21 to 23: the vault code, the secret ending, the day-3 meeting, the day-4 evening, the credits.</summary>
public class StoryTests : Play
{
    /// <summary>
    /// The second child of the title location is the symbol. Holding N, O, T and E together on the
    /// title shows it.
    /// </summary>
    private GameObject Symbol => Scene.Locations["title"].transform.GetChild(1).gameObject;

    [Fact]
    public void VaultCodeOpensTheVaultFromTheTitle()
    {
        ToTitle();
        Run("hold N+O+T+E 0.2");
        Assert.True(Symbol.activeSelf);
        // The four digit keys and the trailing wait are passed in one Run call, so the returned
        // lines cover the whole entry and its outcome.
        var code = Run("key 2 2 0 4", "wait 0.4");
        // This counts exact matches only, so "sound: beepRight" is not counted. Each of the four
        // digits gives one plain beep.
        Assert.Equal(4, code.Count(l => l == "sound: beep"));
        Assert.Contains("sound: beepRight", code);
        Assert.Contains("sound: vaultOpen", code);
        Assert.Contains("buttons: none", code);
        Assert.False(Symbol.activeSelf);
        // An opened vault must also stop the menu music source.
        Assert.False(Get<AudioManager>().sounds.First(s => s.name == "menuMusic").source.isPlaying);
        Assert.False(Scene.Locations["title"].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Scene.Locations["title"].transform.GetChild(2).gameObject.activeSelf);
        Assert.Contains("text: [officer] 'This is Officer West. The vault has been opened. Entering now. Over.'", Read());
        Run("wait 3");
        // The sprite only changes after the extra 3-second wait, so this is a delayed step.
        Assert.Equal("titleOpen", Scene.Locations["title"].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void WrongCodeIsClearedAndPausesAndPlayEndsTheCode()
    {
        ToTitle();
        var wrong = Run("key 1 2 3 4", "wait 0.4");
        Assert.Contains("sound: beepWrong", wrong);
        // A key pressed just after a wrong code gives no beep at all. Input is paused for a while.
        Assert.DoesNotContain("sound: beep", Run("key 2"));
        Run("wait 1");
        // After the one-second pause, the correct code succeeds without any reset. So the wrong
        // digits were cleared and not kept as a prefix.
        Assert.Contains("sound: beepRight", Run("key 2 2 0 4", "wait 0.4"));
    }

    [Fact]
    public void CodeIsNotTakenAfterPlay()
    {
        ToTitle();
        Run("click Play");
        // Once Play is clicked, neither the code nor the N+O+T+E hold has any effect.
        Assert.DoesNotContain("sound: beep", Run("key 2 2 0 4", "wait 0.4"));
        Run("hold N+O+T+E 0.2");
        Assert.False(Symbol.activeSelf);
    }

    [Fact]
    public void SecretEndingLeadsThroughThePipesToTheGreenhouse()
    {
        ToTitle();
        Run("key 2 2 0 4", "wait 0.4");
        Read();
        var path = Go("enterVault", "pipes", "pipes", "pipes");
        // Only location lines are compared. Clicking pipes three times steps through pipes1 to
        // pipes3 in order.
        Assert.Equal(new[] { "location: vaultInside", "location: pipes1", "location: pipes2", "location: pipes3" }, path.Where(l => l.StartsWith("location")));
        var greenhouse = Run("click greenhouse");
        Assert.Contains("location: greenhouse", greenhouse);
        Assert.Contains("sound: endingMusic", greenhouse);
        Assert.Contains("sound: nature", greenhouse);
        // The splash must fall after 6.3 seconds and within the next 0.4, which pins its timing to
        // a narrow window.
        Assert.DoesNotContain("sound: tinySplash", Run("wait 6.3"));
        Assert.Contains("sound: tinySplash", Run("wait 0.4"));
        Scene.Mixer.GetFloat("GreenhouseVolume", out var volume);
        // A value strictly between the ends shows the greenhouse group is part way through a fade.
        // After 10 more seconds it must reach 0.
        Assert.InRange(volume, -79, -1);
        Run("wait 10");
        Scene.Mixer.GetFloat("GreenhouseVolume", out volume);
        Assert.Equal(0, volume);
    }

    [Fact]
    public void DayThreeMeetingRunsItsActionsAndTheCut()
    {
        ToMeeting();
        Assert.Equal(3, GameTime.GetDay());
        // Only the last 20 lines are searched, so the bell must be recent output of the setup.
        var bell = Output.TakeLast(20).ToList();
        Assert.Contains("sound: largeBell", bell);
        var meeting = Read();
        Assert.Contains("location: town", meeting);
        Assert.Contains("overlay: meeting on meeting4", meeting);
        Assert.Contains("sound: horrorMusic", meeting);
        // Lines before meeting0 are dropped. The rest, with text lines filtered out, must match
        // this exact order, including the cut sound between meeting6 and meeting1.
        var cut = meeting.Concat(Run("wait 13")).SkipWhile(l => l != "overlay: meeting on meeting0");
        Assert.Equal(new[] { "overlay: meeting on meeting0", "overlay: meeting on meeting6", "sound: cut", "overlay: meeting on meeting1",
            "overlay: meeting on meeting2", "overlay: meeting on meeting3", "overlay: meeting on meeting4" }, cut.Where(l => !l.StartsWith("text")));
        var part2 = Read().Concat(Run("wait 0.6")).ToList();
        Assert.Contains("overlay: meeting on meeting5", part2);
        Assert.Contains("overlay: customer on customer1", part2);
        Assert.Contains("overlay: customer off", part2);
        Assert.Contains("location: door", part2);
        var time = Time;
        Run("wait 1.1");
        // Game time moves again once the scene returns to the door.
        Assert.NotEqual(time, Time);
        Assert.Contains("text: [fisherman] I look up at the manor. Someone waves to me from one of the windows on the top level.",
            Go("toCentre", "toBedroom", "window").Concat(Read()));
    }

    [Fact]
    public void DayFourEveningLeadsThroughTheManorToTheCredits()
    {
        ToDayFourDream();
        Run("hold W 0.8", "wait 3");
        Assert.Equal(6, Splotches);
        SleepUntil("06:00");
        // Sleeping until 06:00 adds exactly one splotch, from 6 to 7.
        Assert.Equal(7, Splotches);
        Assert.Contains("sound: knock", Output.TakeLast(30));
        LetTheMayorIn();
        Assert.Contains("sound: horrorMusic", Output);
        Assert.Contains("text: [mayor] 'And you're my prey. Good day, fisherman.'", Output);
        SleepUntil("19:30");
        Assert.Contains("text: [fisherman] But they're not approaching my house it seems. Their footsteps quiten as they pass by.", Read());
        SleepUntil("20:00");
        Assert.Contains("sound: gunshot", Output.TakeLast(30));
        var mob = Read().Concat(Run("wait 0.6")).ToList();
        Assert.Contains("text: [fisherman] ...I step outside...", mob);
        Assert.Contains("location: town", mob);
        // The clock is captured here and compared at the end. No game time passes from the manor
        // walk through to the credits.
        var time = Time;
        Assert.Contains("location: manorOutside", Go("manor"));
        var foyer = Run("click bigDoor").Concat(Read()).Concat(Run("wait 0.6")).ToList();
        Assert.Contains("sound: bigDoor", foyer);
        Assert.Contains("text: [fisherman] The doors are unlocked...", foyer);
        Assert.Contains("location: manorFoyer", foyer);
        Assert.Equal(new[] { "location: manorHallway", "location: vault", "location: body" }, Go("hallway", "vault", "body").Where(l => l.StartsWith("location")));
        var pocket = Run("click pocket").Concat(Read()).Concat(Run("wait 0.6")).ToList();
        Assert.Contains("text: [fisherman] Hang on, there's something in his pocket...", pocket);
        Assert.Contains("location: pocket", pocket);
        var note = Run("click note").Concat(Read()).ToList();
        Assert.Contains("overlay: note on note", note);
        Assert.Contains("text: [meta] [Press the N, O, T & E keys at same time at the MAIN MENU to bring up this symbol again.]", note);
        Assert.Contains("location: vault", note);
        Assert.Contains("location: none", note);
        Assert.Contains("text: [fisherman] ... I can't believe my eyes.", note.Concat(Run("wait 3.2")).Concat(Read()));
        // Credit text stays null until 3.1 more seconds have passed.
        Assert.Null(Scene.CreditText.text);
        Run("wait 3.1");
        Assert.NotNull(Scene.CreditText.text);
        Assert.Equal(time, Time);
    }

    [Fact]
    public void CreditsFollowEachOtherAndEndOnEscape()
    {
        ToTitle();
        Get<Credits>().StartCredits();
        // The credit text is sampled once per second for 23 seconds. Distinct keeps the first-seen
        // order, so five distinct texts are expected, with the escape prompt fifth.
        var lines = Enumerable.Range(0, 23).Select(_ => { Run("wait 1"); return Scene.CreditText.text; }).Distinct().ToList();
        Assert.Equal(5, lines.Count);
        Assert.Equal("press Escape to quit", lines[4]);
        // Escape returns exactly one line, "quit", and nothing else.
        Assert.Equal(new[] { "quit" }, Run("key Escape"));
    }
}
