/*
 * Defines Wakefield1, a customer (ID 6) who appears only on day 3, with greeting and thanks lines
 * for that day and null on any other day.
 */
using UnityEngine;

public class Wakefield1 : Customer
{
    public override int CustomerID => 6;
    protected override string[] Greeting {
        get {
            switch (GameTime.GetDay())
            {
                case 3:
                    return new string[]{ 
                        "#c 'Hi.'",
                        "#f 'Ms Wakefield. Hope you're doing alright.'",
                        "#c 'I'm doing wonderful. Wonderful. Your visit to our residence yesterday made my day.'",
                        "#f 'I didn't visit you yesterday?'",
                        "#c '... Wonderful.'"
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
                case 3:
                    return new string[]{ 
                        "#c 'Mmmm. Thank you.'"
                    };
                default:
                    return null;
            }
        }
    }
    public override void RegisterEvents()
    {
        // The only window is registered for day 3, matching the single case in Greeting and
        // Thanks, with arrival at 15 and abort at 18.
        GameTime.RegisterEvent(3, 15, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 18, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
