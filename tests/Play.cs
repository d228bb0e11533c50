using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The scripts keep static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene in-process, as typed commands would, and keeps what it printed.</summary>
public abstract class Play
{
    protected readonly List<string> Output = new List<string>();
    protected readonly Host Host;

    protected Play()
    {
        GlobalData.SetScale(1f);
        Random.InitState(1);
        Host = new Host(Output.Add);
    }

    protected Scenes Scene => Host.Scene;

    protected T Get<T>() where T : Component => Scene.Managers.GetComponent<T>();

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected List<string> Run(params string[] commands)
    {
        var from = Output.Count;
        foreach (var command in commands)
        {
            Host.Run(command);
        }
        return Output.Skip(from).ToList();
    }

    /// <summary>Clicks through the message that shows, if any.</summary>
    protected List<string> Read()
    {
        var from = Output.Count;
        for (var i = 0; i < 200 && Scene.DialogueBlocker.activeSelf; i++)
        {
            Run("click text");
        }
        return Output.Skip(from).ToList();
    }

    protected string Time => Scene.TimeText.text;

    /// <summary>The clock as minutes since midnight.</summary>
    protected int Minutes => int.Parse(Time.Substring(0, 2)) * 60 + int.Parse(Time.Substring(3));

    protected string Location => Scene.Locations.FirstOrDefault(l => l.Value.activeSelf).Key ?? "none";

    protected int Splotches => Scene.Spawned().Count(c => c.Name.StartsWith("splotch"));

    /// <summary>Waits for a splotch whose interact icon shows.</summary>
    protected Example.Clickable Splotch()
    {
        for (var i = 0; i < 600; i++)
        {
            var splotch = Scene.Spawned().FirstOrDefault(c => c.Name.StartsWith("splotch") && c.Allowed());
            if (splotch != null)
            {
                return splotch;
            }
            Run("wait 0.1");
        }
        return null;
    }

    /// <summary>Waits, reading any message that shows, until the clock reads the given time.</summary>
    protected void WaitUntil(string time)
    {
        for (var i = 0; i < 100000 && Time != time; i++)
        {
            Run("wait 0.02");
            if (Time != time)
            {
                Read();
            }
        }
        Assert.Equal(time, Time);
    }

    /// <summary>From the boot screen to the title.</summary>
    protected void ToTitle() => Run("wait 3.5", "key Return", "wait 3");

    /// <summary>From the title through the opening, awake in bed.</summary>
    protected void ToWakingUp()
    {
        ToTitle();
        Run("click Play");
        Read();
        Run("wait 9");
        Read();
        Read();
    }

    /// <summary>From the title through the opening, out of bed at 06:00 in the bedroom.</summary>
    protected void ToMorning()
    {
        ToWakingUp();
        Run("click lamp", "click Exit Bed");
        Read();
        Run("wait 0.5");
    }

    /// <summary>To the door, unlocked, until the mayor knocks at 21:01 on day 1; the door opened and his visit read.</summary>
    protected void LetTheFirstMayorIn()
    {
        Go("toCentre", "toDoor", "lock");
        WaitUntil("21:01");
        Run("click door", "wait 1.2");
        Read();
    }

    /// <summary>Clicks each object in turn, letting each move finish.</summary>
    protected List<string> Go(params string[] names) => Run(names.SelectMany(n => new[] { "click " + n, "wait 0.5" }).ToArray());

    /// <summary>Day 1 from the morning: fishing once, the door unlocked, the mayor let in at 21:01, then in bed with the lamp off.</summary>
    protected void ToFirstNight()
    {
        ToMorning();
        Read();
        Go("toCentre", "toPier", "ocean");
        Read();
        Go("Return");
        LetTheFirstMayorIn();
        Go("toCentre", "toBedroom", "bed");
        Read();
        Run("click lamp");
    }

    /// <summary>Day 1 at 14:00: Ford is turned away and the policeman, greeted, hands over the storage key.</summary>
    protected void ToStorageKey()
    {
        ToMorning();
        Read();
        Go("toCentre");
        WaitUntil("14:00");
        Go("register");
        Read();
        Read();
        Run("click Turn Away", "wait 0.6");
        Go("register");
        Read();
        Go("leave");
    }

    /// <summary>Holds Control in bed until the clock reads the time, walking off the truck in any dream and reading any message.</summary>
    protected void SleepUntil(string time)
    {
        for (var i = 0; i < 400000 && Time != time; i++)
        {
            Input.Hold(Scene.Locations["dream"].activeSelf ? new[] { KeyCode.LeftControl, KeyCode.W } : new[] { KeyCode.LeftControl });
            Run("wait 0.02");
            if (Time != time)
            {
                Read();
            }
        }
        Assert.Equal(time, Time);
        Input.Hold(new KeyCode[0]);
        Run("wait 0.6");
    }

    /// <summary>Out of bed to the open door, where the mayor comes in, and back to bed with the lamp off.</summary>
    protected void LetTheMayorIn()
    {
        Run("click lamp", "click Exit Bed", "wait 0.5");
        Go("toCentre", "toDoor");
        Run("wait 1.2");
        Read();
        Go("toCentre", "toBedroom", "bed");
        Run("click lamp");
    }

    /// <summary>Day 1 from the morning: fishing once so that sleep is allowed, the places given on the way back, then in bed with the lamp off.</summary>
    protected void ToBed(params string[] via)
    {
        ToMorning();
        Read();
        Go("toCentre", "toPier", "ocean");
        Read();
        Go(new[] { "Return", "toCentre" }.Concat(via).Concat(new[] { "toBedroom", "bed" }).ToArray());
        Read();
        Run("click lamp");
    }

    /// <summary>
    /// Days 1 to 3 asleep, with the inspector's invincible flag set and the door left open: the mayor let in
    /// on the first two evenings, up to the day-3 meeting at 22:02.
    /// </summary>
    protected void ToMeeting()
    {
        ToBed("toDoor", "lock", "door", "toCentre");
        Scenes.Set(Get<Difficulty>(), "invincible", true);
        SleepUntil("21:01");
        LetTheMayorIn();
        SleepUntil("21:01");
        LetTheMayorIn();
        SleepUntil("06:00");
        SleepUntil("22:02");
    }

    /// <summary>On from the day-3 meeting: back home, asleep, into the day-4 dream at 00:00.</summary>
    protected void ToDayFourDream()
    {
        ToMeeting();
        Read();
        Run("wait 13");
        Read();
        Run("wait 0.6");
        Go("toCentre", "toBedroom", "bed");
        SleepUntil("00:00");
    }
}
