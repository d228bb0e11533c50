/*
 * Plays through daytime scenes with scripted input and checks the output lines, sprites and
 * counters that result. Every test starts at the morning with ToMorning and Read, then clicks,
 * moves and waits, searching the returned lines for sounds, texts, overlays and locations. Waits
 * are given in seconds while the clock shows game minutes, so times such as 06:05 follow from the
 * waits before them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9 to 12 and 26: the clock, moving about, customers, the door and the mayor, short messages.</summary>
public class DayTests : Play
{
    /// <summary>
    /// Looks a place up by its key in Scene.Locations; the sprite name of its renderer tells the
    /// day or night picture.
    /// </summary>
    private SpriteRenderer Renderer(string location) => Scene.Locations[location].GetComponent<SpriteRenderer>();

    [Fact]
    public void ClockRunsTogglesTiresAndTurnsToNight()
    {
        ToMorning();
        Read();
        // From 06:00 a 5.1 second wait ends at 06:05, about one game minute per second, and
        // fatigue has reached 1 by then.
        Run("wait 5.1");
        Assert.Equal("06:05", Time);
        Assert.Equal(1, Player.GetFatigue());
        // The click switches the clock to the am/pm form, which is why the wait below is written
        // as 6:00 pm.
        Run("click clock");
        Assert.Equal("6:05 am", Time);
        Assert.Equal("kitchenDay", Renderer("kitchen").sprite.name);
        // The ocean's second child stays hidden by day and is shown from 6 pm, together with the
        // five night sprites; fatigue is then at 100.
        Assert.False(Scene.Ocean.transform.GetChild(1).gameObject.activeSelf);
        WaitUntil("6:00 pm");
        Assert.Equal(new[] { "kitchenNight", "pierNight", "storageNight", "centreClosedNight", "doorLockedNight" },
            new[] { "kitchen", "pier", "storage", "centre", "door" }.Select(l => Renderer(l).sprite.name));
        Assert.True(Scene.Ocean.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(100, Player.GetFatigue());
    }

    [Fact]
    public void MovingAboutTheHouse()
    {
        ToMorning();
        Read();
        Assert.Contains("text: [fisherman] A constant reminder...", Run("click window").Concat(Read()));
        // Only the location lines are kept, and Substring(10) drops the ten characters of the
        // location prefix.
        var path = Go("toCentre", "toDoor", "toCentre", "toKitchen", "toCentre", "toPier", "toCentre", "toBedroom");
        Assert.Equal(new[] { "centre", "door", "centre", "kitchen", "centre", "pier", "centre", "bedroom" },
            path.Where(l => l.StartsWith("location: ")).Select(l => l.Substring(10)));
        // Without the storage key the storage exit only gives a remark, so the player stays in the
        // centre.
        Assert.Contains("text: [fisherman] The storage room. I locked it and lost the damn key.", Go("toCentre", "toStorage").Concat(Read()));
        Assert.Equal("centre", Location);
    }

    [Fact]
    public void CustomersAreGreetedServedAndTurnedAway()
    {
        ToMorning();
        Read();
        Go("toCentre");
        Assert.True(Scene.Locations["centre"].transform.GetChild(0).gameObject.activeSelf);
        var greet = Go("register");
        // Stepping up to the register hides the place (location none), lays customer2 over the
        // view and shows the fish panel.
        Assert.Contains("overlay: customer on customer2", greet);
        Assert.Contains("location: none", greet);
        Assert.True(Scene.FishUI.activeSelf);
        Assert.Contains("text: [customers] 'Hello there!'", Read());
        Assert.Equal("buttons: Turn Away", Output.Last(l => l.StartsWith("buttons")));
        // Dragging the fish onto the customer sells one: the count falls from the morning's 3 to
        // 2.
        var served = Run("drag fish customer").Concat(Read()).ToList();
        Assert.Contains("text: [customers] 'Thank you. Here's your thousand. Cheerio!'", served);
        Assert.Contains("sound: walkAway", served);
        Assert.Contains("overlay: customer off", served);
        Assert.Equal(2, Player.GetFish());
        Assert.Contains("text: [fisherman] There's no one at the register at the moment.", Run("wait 0.5", "click register").Concat(Read()));
        WaitUntil("07:00");
        Assert.Contains("sound: bell", Output.TakeLast(10));
        Go("register");
        Assert.Contains("text: [customers] 'Good morning! Here for my one fish today.'", Read());
        Go("leave");
        // Coming back to a customer who is already waiting repeats no greeting and still offers
        // only Turn Away.
        Assert.DoesNotContain(Go("register"), l => l.StartsWith("text"));
        Assert.Equal("buttons: Turn Away", Output.Last(l => l.StartsWith("buttons")));
        var away = Run("click Turn Away", "wait 0.5");
        Assert.Contains("sound: walkAway", away);
        Assert.Contains("location: centre", away);
        // Turning this customer away leaves satisfaction at -1.
        Assert.Equal(-1, Satisfaction);
    }

    [Fact]
    public void FordIsCutInOnByTheMayorAndMissedWindowsFail()
    {
        ToMorning();
        Read();
        Go("toCentre");
        WaitUntil("10:00");
        // Standing at the centre until 10:00 without serving leaves satisfaction at -2, so missed
        // customers cost points with no click at all.
        Assert.Equal(-2, Satisfaction);
        Go("register");
        var greeting = Read();
        Assert.Contains("overlay: mayor on mayor", greeting);
        Assert.Contains("text: [mayor] 'Now, now, Ford, let's not get too hasty with negotiation here.'", greeting);
        // SkipWhile drops every line before the mayor's overlay, so this passes only if Ford's
        // customer1 overlay comes after it.
        Assert.Contains("overlay: customer on customer1", greeting.SkipWhile(l => !l.StartsWith("overlay: mayor on")));
    }

    [Fact]
    public void DoorLocksOnlyWhileShutAndTheMayorComesIn()
    {
        ToMorning();
        Read();
        Go("toCentre", "toDoor");
        Assert.Contains("text: [fisherman] The door is locked.", Run("click door").Concat(Read()));
        // The lock only answers while the door is shut: here it unlocks, and once the door is open
        // a second click plays no lock sound.
        Assert.Contains("sound: doorUnlock", Run("click lock"));
        Assert.Contains("sound: doorOpen", Run("click door"));
        Assert.Equal("centreOpenDay", Renderer("centre").sprite.name);
        Assert.DoesNotContain("sound: doorLock", Run("click lock"));
        Assert.Contains("sound: doorClose", Run("click door"));
        WaitUntil("21:01");
        Assert.Contains("sound: knock", Output.TakeLast(10));
        Run("click door");
        // After the door is opened to the knock, the mayor's overlay comes between 0.8 and 1.1
        // seconds later.
        Assert.DoesNotContain("overlay: mayor on mayor", Run("wait 0.8"));
        Assert.Contains("overlay: mayor on mayor", Run("wait 0.3"));
        Assert.True(Player.GetHasHerring());
        Assert.Contains("text: [mayor] 'There he is. Fisherman of the year!'", Read());
        Assert.Contains("overlay: mayor off", Output.TakeLast(3));
        // Running past 22:00 shows the day goes on once the mayor was let in, unlike the next
        // test.
        WaitUntil("22:01");
    }

    [Fact]
    public void MayorLeftOutsideEndsTheGameAndRestartReloads()
    {
        ToMorning();
        Read();
        WaitUntil("21:59");
        // From 21:59, 1.2 seconds carries the clock past 22:00, where a mayor still outside ends
        // the game.
        var over = Run("wait 1.2");
        Assert.Contains("text: [meta] [You failed to meet the mayor at your door. You know the consequences of a decision like this, and cannot live with it.]", over.Concat(Read()));
        // The Checkpoint and Restart buttons come between 2.8 and 3.1 seconds after that.
        Assert.DoesNotContain("buttons: Checkpoint | Restart", Run("wait 2.8"));
        Assert.Contains("buttons: Checkpoint | Restart", Run("wait 0.3"));
        var restart = Run("click Restart", "wait 1");
        Assert.Contains("scene: 1", restart);
        Assert.Contains("location: title", restart);
    }

    [Fact]
    public void ShortMessageShowsItsLines()
    {
        ToMorning();
        Read();
        Assert.Equal(new[] { "text: [fisherman] My wardrobe.", "text: [fisherman] Nothing in there but old clothes." },
            Run("click wardrobe").Concat(Read()).Where(l => l.StartsWith("text")));
    }

    /// <summary>
    /// Reads Difficulty's private instance field by reflection; if the field is renamed, GetField
    /// returns null and the call on it throws.
    /// </summary>
    private int Satisfaction => (int)typeof(Difficulty).GetField("satisfaction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Get<Difficulty>());
}
