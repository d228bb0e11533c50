/*
 * Defines the newcomer customer (ID 3), who visits only on days 2 and 3. Greeting and Thanks build
 * that day's lines, or null on other days, using Dialogue's speaker tags. Missing her on day 2 is
 * fatal: FailedPotentiallyRequiredMeeting forces a death that day if she was never greeted.
 * RegisterEvents opens one arrival window for each visiting day.
 */
using UnityEngine;

public class Newcomer : Customer
{
    public override int CustomerID => 3;
    protected override string[] Greeting {
        get {
            switch (GameTime.GetDay())
            {
                case 2:
                    return new string[] { 
                        "#c 'Hi! Are you the fisherman?'",
                        "#f 'Yep.'",
                        "#c 'I'm new here in town. Staying at the Wakefields'.",
                        "#f 'Welcome to Pleonexia.'",
                        "#c 'Where does that name come from?'",
                        "#f 'Hm. Not sure. I'll ask the mayor next time I see him.'",
                        "#c 'I've heard great things about your fish.'",
                        "#f 'Before I developed my allergy, I remember them tasting good.'",
                        "#c 'How ironic. A fisherman allergic to fish.'",
                        "#f 'All except herring, apparently. But there aren't any around here. The mayor imports them.'",
                        "#c 'Oh. How nice of him.'",
                        "#f 'I guess.'",
                        "#c 'How much for one?'",
                        "#f '$1000 each.'",
                        "#c 'What?! They must be amazing then.'",
                        "#f 'Your choice.'",
                        "#c 'Can I have a free taste test?'",
                        "#f 'Um... if you can't afford the thousand, then don't.'",
                        "#c 'I don't want to spend a thousand on something I *might* like. That's the point of a free sample. Please?'",
                        "#f I consider the implications of the decision I'm about to make.",
                        "I think about the money and my end goal here. I really don't want to... but I give her a small piece.",
                        "#c 'Mm...' She tastes it for a bit.",
                        "Her breathing strengthens and her eyes widen. 'Can I have the rest as a free sample?'",
                        "#f 'I can't afford to do that.'",
                        "#c 'Fine. I'll pay.'"
                    };
                case 3:
                    // Day 3's single line carries the customer tag, so its color does not depend
                    // on earlier dialogue.
                    return new string[]{
                        "#c The newcomer is slightly shaking. 'Another. Please.'"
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
                case 2:
                    return new string[]{
                        "#c 'Thanks-' She turns and walks, tearing the deli paper open and scoffing the fish on the way."
                    };
                case 3:
                    return new string[]{
                        "#c 'Thanks.'"
                    };
                default:
                    return null;
            }
        }
    }
    public override void FailedPotentiallyRequiredMeeting()
    {
        // Only day 2 counts, and hasBeenGreeted comes from Customer; being missed on day 3 has no
        // consequence here.
        if (GameTime.GetDay() == 2 && !hasBeenGreeted)
            GameTime.EnsureDeath();
    }
    public override void RegisterEvents()
    {
        // Day 2's window runs from 12 to 15 and day 3's from 17 to 19, each ending with
        // Register.CustomerAbortsStatic.
        GameTime.RegisterEvent(2, 12, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(2, 15, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(3, 17, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 19, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
