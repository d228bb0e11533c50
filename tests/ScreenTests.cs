/*
 * Checks the screen and sound: the cursor's shapes, window sizes and scaling, and the mixer's
 * fades. The cursor shows one of its first five children at a time, named by the Shape property.
 * Window sizes are cycled with F11, and the canvas scale and fish dragging are checked against the
 * size in force.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Jobs 24, 25 and 27: the cursor, the window size, the sounds and the mixer's fades.</summary>
public class ScreenTests : Play
{
    /// <summary>
    /// Joins the names of the active children among the cursor's first five, so a single active
    /// shape gives just its name.
    /// </summary>
    private string Shape => string.Join(",", Enumerable.Range(0, 5).Select(i => Scene.Cursor.transform.GetChild(i).gameObject).Where(o => o.activeSelf).Select(o => o.name));

    [Fact]
    public void CursorFollowsTheMouseAndShowsTheTargetsShape()
    {
        ToMorning();
        Read();
        var before = Scene.Cursor.transform.position;
        Run("mouse 10 5 0.1");
        // Moving the mouse by 10 and 5 moves the cursor by 50 and 25, five times as far.
        Assert.Equal(before + new Vector3(50, 25, 0), Scene.Cursor.transform.position);
        Assert.Equal(new[] { "sound: hover" }, Run("hover toCentre"));
        Assert.Equal("arrow", Shape);
        // The arrow child is turned 180 degrees for toCentre and 90 for toBedroom.
        Assert.Equal(180, Scene.Cursor.transform.GetChild(1).eulerAngles.z, 2);
        Run("hover window");
        Assert.Equal("select", Shape);
        Run("unhover");
        Assert.Equal("cursorDefault", Shape);
        Assert.Contains("sound: click", Run("click toCentre", "wait 0.5"));
        // The locked storage exit gives no hover sound, the disabled shape and no click sound.
        Assert.Empty(Run("hover toStorage"));
        Assert.Equal("disabled", Shape);
        Run("hover toBedroom");
        Assert.Equal(90, Scene.Cursor.transform.GetChild(1).eulerAngles.z, 2);
        Assert.DoesNotContain("sound: click", Run("click toStorage"));
        Read();
        Go("toPier", "ocean");
        Read();
        Assert.Equal(new[] { "sound: hover" }, Run("hover Return"));
        Assert.Equal("select", Shape);
        Run("press " + Splotch().Name);
        Assert.Equal("hook", Shape);
    }

    [Fact]
    public void F11CyclesTheWindowAndTheGameSceneFollows()
    {
        // The window starts at 1920x1080, so the first F11 wraps to 960x540 and the fourth returns
        // there.
        Assert.Equal(new[] { "screen: 960x540", "screen: 1536x864", "screen: 1920x1080", "screen: 960x540" }, Run("key F11 F11 F11 F11"));
        Run("wait 3.5", "key Return", "wait 3");
        Assert.Contains("scene: 1", Output);
        // The scale factor is the width over 1920: 960 gives 0.5 and 1536 gives 0.8.
        Assert.Equal(0.5f, Scene.CanvasScaler.scaleFactor);
        Run("key F11");
        Assert.Equal(0.8f, Scene.CanvasScaler.scaleFactor);
        var fish = Scene.Fish.transform;
        var start = fish.localPosition;
        var pointer = new PointerEventData { delta = new Vector2(80, 40) };
        Scene.Fish.OnBeginDrag(pointer);
        Scene.Fish.OnDrag(pointer);
        // A drag delta of 80 by 40 at scale 0.8 moves the fish by 100 by 50, the delta divided by
        // the scale; ending the drag puts it back.
        Assert.Equal(start + new Vector3(100, 50, 0), fish.localPosition);
        Scene.Fish.OnEndDrag(pointer);
        Assert.Equal(start, fish.localPosition);
    }

    [Fact]
    public void MixerStartsAtItsLevelsAndFadesInSteps()
    {
        ToTitle();
        float Volume(string name)
        {
            Scene.Mixer.GetFloat(name, out var value);
            return value;
        }
        // The mixer starts with the menu music and ambience at 0 and the crickets at -80.
        Assert.Equal(new[] { 0f, 0f, -80f }, new[] { "MenuMusicVolume", "AmbienceVolume", "CricketsVolume" }.Select(Volume));
        Run("click Play");
        Run("key Space", "key Space", "key Space", "key Space", "key Space");
        Assert.Equal(0f, Volume("MenuMusicVolume"));
        Run("key Space");
        // The sixth Space starts the fade by lowering the music to -0.2.
        Assert.Equal(-0.2f, Volume("MenuMusicVolume"), 3);
        Run("wait 0.1");
        // Each step takes 0.2 times 0.93 raised to the current level: from -0.2 that is about
        // 0.2029, giving about -0.4029.
        Assert.Equal(-0.2f - 0.2f * Mathf.Pow(0.93f, -0.2f), Volume("MenuMusicVolume"), 3);
        Run("wait 8");
        // After eight seconds the fade rests at -80.
        Assert.Equal(-80f, Volume("MenuMusicVolume"));
    }
}
