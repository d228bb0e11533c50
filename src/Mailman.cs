/*
 * Defines the mailman customer (ID 2): its greeting and thanks lines for days 1 to 3 and the times
 * it arrives at and leaves the register. Both properties build a new array on every read and
 * return null for any other day. Lines use the speaker tags parsed by Dialogue, and an untagged
 * line keeps the color of the last tagged one.
 */
using UnityEngine;

public class Mailman : Customer
{
    /// <summary>
    /// The IDs 2 to 7 on these customer classes are all different.
    /// </summary>
    public override int CustomerID => 2;
    protected override string[] Greeting
    {
        get
        {
            // GetDay is read on each access, so the same property yields different text as the day
            // changes.
            switch (GameTime.GetDay())
            {
                case 1:
                    // The last tutorial line has no tag, so it keeps the meta color set by the "#x
                    // " line before it.
                    return new string[] { 
                        "#f It's the mailman.",
                        "#c 'Hello there!'",
                        "'Nice day isn't it? But can't be a good day without your fish!'",
                        "'And if I have to wait? No worries! I'm not doing anything the next two hours.'",
                        "#x [LEFT CLICK and drag a fish from your supply in the top left onto the customer.]",
                        "[You may turn away a customer to see the next person in line and advance the story. This will anger them just as much as ignoring them.]"
                    };
                case 2:
                    return new string[] {
                        "#c 'Hello! Me again. Man, I love these fish. Literally more than anything, haha.'",
                        "#f 'You know what literally means, right? You don't love fish more than like, your family.'",
                        "#c 'I know what it means. I kill for these fish.'",
                        "#f '... you mean *would kill*.'",
                        "#c 'No.'"
                    };
                case 3:
                    return new string[] {
                        "#c 'Hello again! This is my first time coming here today, right? Please don't tell me I've already had my fish for today...'",
                        "#f 'You haven't had your fish today.'",
                        "#c 'Hooray!'"
                    };
                default:
                    return null;
            }
        }
    }
    protected override string[] Thanks
    {
        get {
            switch (GameTime.GetDay())
            {
                case 1:
                    // The second bracketed line likewise inherits the meta color.
                    return new string[]
                    {
                        "#c 'Thank you. Here's your thousand. Cheerio!'",
                        "#x [The townsfolks' collective opinion of you depends on your ability to provide your services...]",
                        "[...or, at the very least, greeting them at the register if you have no fish.]"
                    };
                case 2:
                    return new string[]
                    {
                        "#c 'Thanks!'"
                    };
                case 3:
                    return new string[]
                    {
                        "#c 'Thank you kindly.'"
                    };
                default:
                    return null;
            }
        }
    }
    /// <summary>
    /// Each day registers an arrival and a later abort through Register; the first arguments, 1 to
    /// 3, match the days that have dialogue.
    /// </summary>
    public override void RegisterEvents()
    {
        GameTime.RegisterEvent(1, 6, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(1, 8, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(2, 16, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(2, 21, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
        GameTime.RegisterEvent(3, 14, 0, () => {
            Register.CustomerArrivesStatic(this);
        });
        GameTime.RegisterEvent(3, 16, 0, () => {
            Register.CustomerAbortsStatic(this);
        });
    }
}
