/*
 * Defines one customer's dialogue and visiting schedule over four days. Greeting and Thanks pick a
 * script by the current GameTime day. They build a fresh array on each read and return null for
 * any other day. The inherited Customer.Greet and Thank hand these arrays to Dialogue.
 * RegisterEvents queues arrival and abort calls on Register, which GameTime fires later, so it
 * must run before those events for the customer to appear at all.
 */
using System;
using UnityEngine;

public class Academic : Customer
{
    private Action customerLeavesStorage;

    /// <summary>
    /// Customer.Greet passes this ID as the sprite version of the customer overlay, so 0 selects
    /// the first entry of BackgroundManager's customerSprites list.
    /// </summary>
    public override int CustomerID => 0;

    protected override string[] Greeting
    {
        get
        {
            // Cases 1 to 4 are the only days with lines, and each string keeps its leading #c or
            // #f tag for Dialogue to read.
            switch (GameTime.GetDay())
            {
                case 1: return new[]
                {
                    "#c 'Good evening. Would you believe it? I stayed up all night last night waiting for today's fish.'"
                };
                
                case 2 : return new[]
                {
                    "#c 'Good evening. You haven't found any documents lying around have you?'",
                
                    "#f 'No? Did you lose them?'",
                
                    "#c 'They're very unimportant. Don't worry about it.'"
                };
                
                case 3 : return new[]
                {
                    "#c 'Hello again.'",
                
                    "#f 'Hey. Just wondering - could you tell me about what you know so far? I want to look into it as well.'",
                
                    "#c '... Why? Because I'm not getting anywhere? I haven't found a single explanation. You think you can do better?'",
                
                    "#f 'No, no, it's just... I want to contribute... and I hate being in the dark.'",
                
                    "#c 'Well as an academic, that research is my job. I am paid to solve our problem. I can't just give that information away to anybody.'",
                
                    "#f '... Okay.'"
                };
                
                case 4 : return new[]
                {
                    "#c 'Hi.'",
                
                    "#f 'One second. The mayor bought heaps today already.'",
                
                    "#c 'Yes. I've heard.'"
                };
                
                default: return null;
            }
        }
    }

    protected override string[] Thanks
    {
        get
        {
            // Read by Customer.Thank, which plays these lines and then runs the callback it was
            // given.
            switch (GameTime.GetDay())
            {
                case 1: return new[]
                {
                    "#c 'Thank you.'",
                    
                    "#f I speak up as he starts to walk away. 'Any progress on your research? Anything?'",
                    
                    "#c 'Unfortunately not.'",
                    
                    "#f 'Ah... I'll be waiting patiently.'"
                };
                
                case 2: return new[]
                {
                    "#c 'Thanks.'"
                };
                
                case 3: return new[]
                {
                    "#c 'Thank you.'"
                };
                
                case 4: return new[]
                {
                    "#c 'Thanks.'"
                };
                
                default: return null;
            }
        }
    }

    public override void RegisterEvents()
    {
        // Events are registered in pairs per day: an arrival, then an abort whose later arguments
        // are larger, for example (1, 18, 0) then (1, 20, 0). Both lambdas capture this instance.
        GameTime.RegisterEvent(1, 18, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(1, 20, 0, () => Register.CustomerAbortsStatic(this));

        GameTime.RegisterEvent(2, 14, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(2, 17, 0, () => Register.CustomerAbortsStatic(this));
        
        GameTime.RegisterEvent(3, 9, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(3, 11, 0, () => Register.CustomerAbortsStatic(this));
        
        GameTime.RegisterEvent(4, 12, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(4, 13, 0, () => Register.CustomerAbortsStatic(this));
    }
}
