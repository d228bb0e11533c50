/*
 * Plays the start of the game: the boot screen, the title, quitting, the opening memo and dream,
 * dialogue and the lamp. The tests drive the game from its boot with key presses and waits, and
 * compare the output lines and on-screen texts at set moments. Dialogue is also fed directly
 * through Dialogue.NewMessage and NewActionSequence to check typing, voices, pauses and actions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 3 and 6 to 8: the boot screen, the title, quitting, the opening, dialogue, the lamp.</summary>
public class StartTests : Play
{
    [Fact]
    public void BootScreenShowsItsTextAndEnterLoadsTheGame()
    {
        // Before any input only the first scene and the 1920x1080 screen are reported.
        Assert.Equal(new[] { "scene: 0", "screen: 1920x1080" }, Output);
        Assert.Equal(new[] { "sound: emulator" }, Run("key Return", "wait 2"));
        Run("wait 1.5");
        Assert.StartsWith("Emulator ready.", Scene.EmulatorText.text);
        Assert.DoesNotContain("Loading", Scene.EmulatorText.text);
        Run("key Return");
        // The second Enter starts Loading with one dot, a second dot half a second later, and
        // scene 1 follows between 0.5 and 2.1 seconds.
        Assert.EndsWith("Loading.", Scene.EmulatorText.text);
        Run("wait 0.5");
        Assert.EndsWith("Loading..", Scene.EmulatorText.text);
        Assert.DoesNotContain("scene: 1", Output);
        Assert.Contains("scene: 1", Run("wait 1.6"));
    }

    [Fact]
    public void TitleRegistersTheDaysEventsShowsButtonsAndStartsMusicLater()
    {
        Run("wait 3.5", "key Return", "wait 2.2");
        // Pins GameTime's text report of its four GE counts to these values, so changing a day's
        // events changes this line.
        Assert.Contains("GE1: 12   GE2: 14   GE3: 17   GE4: 12", Get<GameTime>().ToString());
        var first = Run("wait 0.6");
        Assert.Contains("location: title", first);
        Assert.Equal("Play | Quit", $"{Scene.Button1Text.text} | {Scene.Button2Text.text}");
        Assert.DoesNotContain("sound: menuMusic", first);
        Assert.Contains("sound: menuMusic", Run("wait 0.5"));
        var title = Scene.Locations["title"].GetComponent<SpriteRenderer>();
        // Samples the title sprite every 0.02 seconds for three seconds and expects exactly the
        // dark and lit pictures, in any order.
        var seen = Enumerable.Range(0, 150).Select(_ => { Run("wait 0.02"); return title.sprite.name; }).Distinct();
        Assert.Equal(new[] { "titleDark", "titleLit" }, seen.OrderBy(s => s));
    }

    [Fact]
    public void QuitButtonAndEscapeQuit()
    {
        ToTitle();
        // Quit plays the hover sound, then quits, and the host records the quit.
        Assert.Equal(new[] { "sound: hover", "quit" }, Run("click Quit"));
        Assert.True(Host.Quit);
    }

    [Fact]
    public void EscapeQuits()
    {
        // Escape quits straight from the boot screen.
        Assert.Equal(new[] { "quit" }, Run("key Escape"));
    }

    [Fact]
    public void OpeningRunsTheMemoTheDreamAndWakingUp()
    {
        ToTitle();
        Run("click Play");
        var memo = Read();
        Assert.Equal(3, memo.Count(l => l.StartsWith("text: [meta] [")));
        Assert.Contains("location: none", Run("wait 1"));
        var dream = Run("wait 8");
        Assert.Contains("sound: underwater", dream);
        Assert.Contains("location: brain", dream);
        // After the dream the menu music has stopped and its mixer level is at -80.
        Assert.False(Get<AudioManager>().sounds.First(s => s.name == "menuMusic").source.isPlaying);
        Scene.Mixer.GetFloat("MenuMusicVolume", out var menuVolume);
        Assert.Equal(-80, menuVolume);
        var wake = Read();
        Assert.Contains("text: [fisherman] 'Haha, I can't wait.'", wake);
        // The five lines right after the can't wait line are fixed in this order.
        Assert.Equal(new[] { "sound: wakeUp", "sound: wakeUpWhite", "sound: beachAmbience", "sound: crickets", "location: bed" },
            wake.SkipWhile(l => !l.Contains("can't wait")).Skip(1).Take(5));
        Assert.Contains("text: [fisherman] 'Ugh... why did that memory resurface? Whatever. Time to get up.'", wake);
    }

    [Fact]
    public void DialogueTypesColoursVoicesPausesAndRunsActions()
    {
        ToMorning();
        var blips = 0;
        void Count(AudioSource source, AudioClip clip) => blips += source == Scene.Voice ? 1 : 0;
        // The handler counts only starts on the voice source and is detached again after the wait,
        // since started is a static event.
        AudioSource.started += Count;
        var actions = "";
        Dialogue.NewActionSequence(new System.Action[] { () => actions += "1", () => actions += "2" });
        Dialogue.NewMessage(new[] { "#m Hello there", "<> #o Officer", "<> Plain" }, () => actions += "effect");
        Run("wait 0.1");
        AudioSource.started -= Count;
        Assert.Equal("", actions);
        // After 0.1 seconds at least three blips have played and the text is only partly typed,
        // with no action run yet.
        Assert.True(blips >= 3);
        Assert.StartsWith("Hel", Scene.Textbox.text);
        Assert.NotEqual("Hello there", Scene.Textbox.text);
        Assert.Equal("mayorVoice", Scene.Voice.clip.name);
        var time = Time;
        // Space finishes the line at once, and the clock then stands still through the dialogue.
        Assert.Equal(new[] { "text: [mayor] Hello there" }, Run("key Space"));
        Run("wait 2");
        Assert.Equal(time, Time);
        Run("click anything");
        // The click runs the first action and the next line takes the officer's voice; the
        // untagged line keeps the officer.
        Assert.Equal("1", actions);
        Assert.Equal("officerVoice", Scene.Voice.clip.name);
        Assert.Contains("text: [officer] Officer", Run("key Space"));
        Assert.Contains("text: [officer] Plain", Run("key Space", "key Space"));
        Assert.Equal("12", actions);
        Run("key Space");
        // The last Space runs the closing effect after both actions, and the clock moves again.
        Assert.Equal("12effect", actions);
        Run("wait 2");
        Assert.NotEqual(time, Time);
    }

    [Fact]
    public void LampTogglesAndExitBedStartsTheClock()
    {
        ToWakingUp();
        // Lighting the lamp offers Exit Bed and switching it off removes the buttons; the third
        // click lights it again.
        Assert.Equal(new[] { "sound: hover", "sound: lamp", "buttons: Exit Bed" }, Run("click lamp"));
        Assert.Equal("lampOn", Scene.Clickables.First(c => c.Name == "lamp").Object.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(new[] { "sound: lamp", "buttons: none" }, Run("click lamp"));
        Run("click lamp");
        var up = Run("click Exit Bed", "wait 0.5");
        Assert.Contains("location: bedroom", up);
        Assert.Contains("text: [fisherman] --!", up);
        // Getting up shows the time panel, and 1.1 seconds later the clock reads 06:01.
        Assert.True(Scene.TimeUI.activeSelf);
        Read();
        Run("wait 1.1");
        Assert.Equal("06:01", Time);
    }
}
