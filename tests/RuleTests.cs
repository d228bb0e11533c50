/*
 * Checks the rules the other tests rely on: click blockers, refused puzzle moves, when the
 * intruder kills and the day-two meeting. Times are reached by sleeping with LeftControl held
 * through Input.Hold and polled in 0.02 second waits capped at 100000 steps. Private state of
 * GameTime and Difficulty is reached by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the click blockers, refused puzzle moves, the day's cutoffs and the required meeting.</summary>
public class RuleTests : Play
{
    [Fact]
    public void BlockersTakeClicksAndHiddenObjectsCannotBeClicked()
    {
        ToBed();
        Run("click lamp", "click Exit Bed", "wait 0.5", "click window");
        // While the window's text is showing, a click on toCentre gives text lines but leaves the
        // player in the bedroom.
        var memo = Run("click toCentre", "wait 0.5");
        Assert.Contains(memo, l => l.StartsWith("text: "));
        Assert.Equal("bedroom", Location);
        Read();
        // The register is not shown in the bedroom, so clicking it produces no output at all.
        Assert.Empty(Run("click register", "wait 0.5"));
        CustomClickBlocker.SetActive(true);
        Run("click toCentre", "wait 0.5");
        Assert.Equal("bedroom", Location);
        CustomClickBlocker.SetActive(false);
        Go("bed");
        Run("click lamp", "hold LeftControl 1.5");
        Assert.True(Scene.SleepBlocker.activeSelf);
        // The sleep blocker swallows the lamp click; half a second later the lamp answers again.
        Assert.Empty(Run("click lamp"));
        Run("wait 0.5");
        Assert.Contains("sound: lamp", Run("click lamp"));
    }

    [Fact]
    public void PuzzleRefusesBlockedPartialAndDiagonalMovesAndResets()
    {
        ToStorageKey();
        Go("toStorage", "puzzleBox");
        Read();
        Run("wait 0.6");
        var pieces = Enumerable.Range(0, 5).Select(i => Scene.SlidingPuzzle.transform.GetChild(0).GetChild(i)).ToList();
        var start = pieces.Select(p => p.position).ToList();
        // Drags over three tiles, blocked and diagonal drags are all refused: no slide sound, and
        // no piece moves.
        var refused = Run("drag tile24 tile25 tile26", "drag tile29 tile21", "drag tile29 tile20", "drag tile5 tile13", "drag tile10 tile18");
        Assert.DoesNotContain("sound: woodSlide", refused);
        Assert.Equal(start, pieces.Select(p => p.position));
        Assert.Contains("sound: woodSlide", Run("drag tile2 tile3"));
        // Dragging tile2 to tile3 moves the second piece 30 units along x, one cell.
        Assert.Equal(start[1] + new Vector3(30, 0, 0), pieces[1].position);
        Run("click Reset");
        Assert.Equal(start, pieces.Select(p => p.position));
        Assert.Contains("sound: woodSlide", Run("drag tile2 tile3"));
    }

    [Fact]
    public void IntruderInTheBedroomKillsAfterTheDaysCutoff()
    {
        ToBed();
        var intruder = Scene.BedView.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        Input.Hold(new[] { KeyCode.LeftControl });
        for (var i = 0; i < 100000 && intruder.sprite.name != "intruderWardrobe"; i++)
        {
            Run("wait 0.02");
        }
        // Asleep from the morning, the intruder reaches the wardrobe at 13:49.
        Assert.Equal("13:49", Time);
        SleepUntil("21:01");
        // Still in bed at 21:01, so the intruder does not kill before the cutoff.
        Assert.Equal("bed", Location);
        LetTheMayorIn();
        Input.Hold(new[] { KeyCode.LeftControl });
        for (var i = 0; i < 100000 && Location != "death"; i++)
        {
            Run("wait 0.02");
        }
        // Once the mayor is let in and sleep goes on, the intruder kills at 23:03.
        Assert.Equal("23:03", Time);
        Assert.Contains("text: [death] YOU", Read());
    }

    [Fact]
    public void MissingTheNewcomerOnDayTwoMarksDeath()
    {
        // The extra steps unlock and open the door and return to the centre before going to bed.
        ToBed("toDoor", "lock", "door", "toCentre");
        Example.Scenes.Set(Get<Difficulty>(), "invincible", true);
        SleepUntil("21:01");
        LetTheMayorIn();
        var marked = typeof(GameTime).GetField("ensuredDeath", BindingFlags.Instance | BindingFlags.NonPublic);
        SleepUntil("14:59");
        // GameTime's private ensuredDeath is false at 14:59 and true from 15:00, the moment the
        // missed newcomer counts.
        Assert.False((bool)marked.GetValue(Get<GameTime>()));
        SleepUntil("15:00");
        Assert.True((bool)marked.GetValue(Get<GameTime>()));
    }
}
