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
        var night = Run("hold LeftControl 50");
        Assert.Contains("location: dream", night);
        Assert.Equal("00:00", Time);
        Assert.False(Scene.Cursor.transform.GetChild(0).gameObject.activeSelf);
        var walk = Run("hold W 1.5");
        Assert.Equal(3, walk.Count(l => l == "sound: footstep"));
        var fall = Run("hold W 1", "wait 3");
        Assert.Contains("sound: dreamSplash", fall);
        Assert.Contains("location: brain", fall);
        var text = Read();
        Assert.Contains("text: [mayor] 'So. What do you say?'", text);
        Assert.Contains("location: bed", text);
        Assert.Contains("sound: wakeUp", text);
    }

    [Fact]
    public void DeathSpeaksInItsColourThenOffersCheckpointAndRestart()
    {
        ToMorning();
        Read();
        Go("toCentre", "toDoor", "lock");
        WaitUntil("21:01");
        Run("click door", "wait 1.2");
        Read();
        WaitUntil("05:00");
        Read();
        var death = Output.SkipWhile(l => !l.Contains("location: death")).ToList();
        Assert.Contains("text: [death] YOU", death);
        Assert.Equal("deathVoice", Scene.Voice.clip.name);
        Assert.Equal("none", Scene.Locations.FirstOrDefault(l => l.Value.activeSelf).Key ?? "none");
        Assert.DoesNotContain("buttons: Checkpoint | Restart", Run("wait 9.5"));
        Assert.Contains("buttons: Checkpoint | Restart", Run("wait 0.6"));
        Assert.Contains("sound: bell", Run("click Checkpoint"));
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
        Assert.Equal(100, Scene.PlayerMovement.transform.position.x, 1);
        var hook = Run("hold W 0.8", "wait 3");
        Assert.Equal(new[] { "sound: whoosh", "sound: bloodExplosion", "sound: wakeUp" }, hook.Where(l => l is "sound: whoosh" or "sound: bloodExplosion" or "sound: wakeUp"));
        Assert.Contains("location: bed", hook);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Scene.Cursor.transform.GetChild(0).gameObject.activeSelf);
    }
}
