/*
 * Defines Wakefield2, a customer (ID 7) who appears only on day 3, with that day's greeting and
 * thanks lines and null otherwise.
 */
using UnityEngine;

public class Wakefield2 : Customer
{
    public override int CustomerID => 7;
    protected override string[] Greeting {
        get {
            switch (GameTime.GetDay())
            {
                case 3:
                    return new string[]{
                        "#c 'Hello!'",
                        "#f 'Mr Wakefield. Your supply's out?'",
                        "#c 'Yep. Finished our bulk order and it seems the mayor implemented the one-fish-per-day rule in the meantime. I think my wife's coming later.'",
                        "#f 'Gotcha.'"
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
                        "#c 'Cheers.'"
                    };
                default:
                    return null;
            }
        }
    }
    public override void RegisterEvents()
    {
        // Its day 3 window, 6 to 8, uses lower numbers than Wakefield1's 15 to 18, in line with
        // the greeting that expects his wife to come later.
        GameTime.RegisterEvent(3, 6, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 8, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
