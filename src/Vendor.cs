/*
 * Defines the vendor customer (ID 5) for days 1 to 4: greeting and thanks lines for each day,
 * built as new arrays on every read and null for other days, and one arrival and abort pair per
 * day at the register. Speaker tags follow Dialogue's format.
 */
using UnityEngine;

public class Vendor : Customer
{
    public override int CustomerID => 5;
    protected override string[] Greeting {
        get {
            switch (GameTime.GetDay())
            {
                case 1:
                    return new string[] { 
                        "#c 'Good morning! Here for my one fish today.'"
                    };
                case 2:
                    return new string[] {
                        "#c 'Gosh, I'm hungry this morning!'"
                    };
                case 3:
                    return new string[]{
                        "#c 'Mmm. Fish.'"
                    };
                case 4:
                    // The fisherman's reply is tagged, so the "#c " on the next line is needed to
                    // switch back to the customer's color.
                    return new string[]{
                        "#c 'Another.'",
                        "#f 'Yep. Would be easier if the mayor didn't buy so many.'",
                        "#c '...'"
                    };
                default:
                    return null;
            }
        }
    }
    protected override string[] Thanks {
        get {
            switch (GameTime.GetDay())
            {
                case 1:
                    // Both day 1 lines repeat the "#c " tag; the second only sets the same color
                    // and clip again.
                    return new string[]{
                        "#c 'Now. Just a second...'",
                        "#c The vendor counts money in her hands. '... eight, nine - one thousand. Have a nice day!'"
                    };
                case 2:
                    return new string[]{
                        "#c As she starts to eat, she asks me a question. 'Say, would you know who to ask about fixing a window?'",
                        "#f 'The mayor, maybe. What happpened to your window?'",
                        "#c 'Oh it's not mine. It's part of the abandoned house, and I always wonder why it hasn't been repaired.'",
                        "'Could it give off the impression that no one cares to fix it? Would such an impression only increase vandalism?'",
                        "#f 'Huh. You could make a theory out -'",
                        "I stop talking when a sharp fish bone punctures her cheek.",
                        "She doesn't seem to notice. 'Um. Your cheek.'",
                        "#c 'Oh dear! That's a problem isn't it.' I watch as she pushes the bone back through the wound. I hear her crunch it with her teeth. Drops of blood slide down her cheek.",
                        "'Sorry about that. I'll go home and clean this up. Ta!'"
                    };
                case 3:
                    return new string[]{
                        "#c 'Much appreciated. Say, Ford's acting quite strange today. Have you noticed?'",
                        "#f 'He hasn't stopped by today yet.'"
                    };
                case 4:
                    // A lone tagged line, so its color does not depend on what came before.
                    return new string[]{
                        "#c She walks off."
                    };
                default:
                    return null;
            }
        }
    }
    /// <summary>
    /// In each pair, the arrival's second argument is lower than the abort's.
    /// </summary>
    public override void RegisterEvents()
    {
        GameTime.RegisterEvent(1, 7, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(1, 9, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(2, 6, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(2, 10, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        // Day 3's arrival is the only event here with a non-zero third argument, 1.
        GameTime.RegisterEvent(3, 8, 1, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 10, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        // Day 4's pair, 8 to 10, overlaps the policeman's day 4 pair, 9 to 11.
        GameTime.RegisterEvent(4, 8, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(4, 10, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
