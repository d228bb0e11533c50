/*
 * Defines the policeman customer (ID 4) across days 1 to 4: per-day greeting and thanks lines,
 * returned as new arrays or null on other days, plus four arrival and abort pairs at the register.
 * AfterGreet hands the player a key before running the base behaviour.
 */
using UnityEngine;

public class Policeman : Customer
{
    public override int CustomerID => 4;
    /// <summary>
    /// GetDay is read on each access, so the text follows the current day.
    /// </summary>
    protected override string[] Greeting {
        get {
            switch (GameTime.GetDay())
            {
                case 1:
                    return new string[]{ 
                        "#c 'How's the day?'",
                        "#f 'As good as it gets. Hungry?'",
                        "#c 'You know it. Policeman needs his donut.'",
                        "#f 'Good thing I serve donuts that look and taste like fish.'"
                    };
                case 2:
                    // The trailing comma after the last line is allowed in C# array initializers
                    // and adds no element.
                    return new string[]{
                        "#c 'Afternoon.'",
                        "#f 'There's something you need to know. I think the mailman admitted to murder earlier today.'",
                        "#c 'Murder?'",
                        "#f 'He said he kills for my fish.'",
                        "#c 'Well, I mean, that's reasonable.'",
                        "#f 'In what world?!'",
                        "#c 'LISTEN. I pay a thousand for your fish. I hope you understand their worth, fisherman.'",
                    };
                case 3:
                    // Day 3's greeting is a single fisherman line, so this narration is in the
                    // fisherman's color.
                    return new string[]{
                        "#f The policeman doesn't talk when he walks up to the register."
                    };
                case 4:
                    return new string[]{
                        "#c 'A fish, please. Did Ford ever find the culprit?'",
                        "#f 'Why? What are you going to do to them?'",
                        "#c 'Let's just say the reason I don't have a gun is that I like to do everything with my bare hands.'",
                        "#f 'Ford said it was the mayor.'",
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
                    // Day 1's thanks narrates the returned key; the key itself is granted in
                    // AfterGreet.
                    return new string[]{
                        "#c 'Easy peasy.'",
                        "#f I notice somthing glint in his hand. 'What's that?'",
                        "#c 'This? Is it yours?' He holds up a silver key.",
                        "#f 'Oh! It is! Key to my storage room.'",
                        "#c 'You forgot which door it was to?'",
                        "#f 'Sorry?'",
                        "#c 'I found it stuck in the outer lock of your front door. That wasn't you?'",
                        "#f 'No. I lost it yesterday.'",
                        "#c 'Hm.' He passes it to me.",
                        "#f 'Thanks anyway. See you.'"
                    };
                case 2:
                    return new string[]{
                        "#c 'Much appreciated.'"
                    };
                case 3:
                    return new string[]{
                        "#c 'Thanks.'"
                    };
                case 4:
                    return new string[]{
                        "#c 'Good day.'"
                    };
                default:
                    return null;
            }
        }
    }
    /// <summary>
    /// There is no day check, so every call reaches Player.ObtainKey, whichever day's greeting led
    /// to it, and does so before base.AfterGreet.
    /// </summary>
    public override void AfterGreet()
    {
        Player.ObtainKey();
        base.AfterGreet();
    }
    /// <summary>
    /// One arrival and abort pair per day; days 1 to 4 match the cases in Greeting and Thanks, and
    /// day 3's window, 20 to 21, is the narrowest.
    /// </summary>
    public override void RegisterEvents()
    {
        GameTime.RegisterEvent(1, 14, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(1, 16, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(2, 18, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(2, 20, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(3, 20, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 21, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(4, 9, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(4, 11, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
