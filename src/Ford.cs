/// <summary>
/// Ford is a customer whose Greeting, Thanks and AfterGreet all branch on the GameTime day. On day
/// 1 the mayor's interruption is slotted in after the greeting by swapping overlays, and on day 4
/// two nested dialogues play. On other days AfterGreet goes straight to the base, which offers the
/// Turn Away button. Every branch ends in base.AfterGreet, and the day-1 and day-4 branches reach
/// it only once their last dialogue calls back.
/// </summary>
public class Ford : Customer
{
    /// <summary>
    /// Used as the customer overlay's sprite version, so Ford shows customerSprites[1].
    /// </summary>
    public override int CustomerID => 1;

    protected override string[] Greeting
    {
        get
        {
            switch (GameTime.GetDay())
            {
                // Days 1 to 4 have scripts, and any other day yields null for Dialogue.
                case 1: return new[]
                {
                    "#f Ford steps up to the register.",
                    
                    "#c 'The highlight of my day. Every day.'",
                    
                    "'You reckon I'd be able to get a discount on this one? You have those cards where the tenth one is cheaper or something?'"
                };
                
                case 2 : return new[]
                {
                    "#c It's Ford again. 'Right. Same old.'"
                };
                
                case 3 : return new[]
                {
                    "#c Ford is visibly shaking as he approaches. He doesn't make eye contact, and his hands are in fists so tight that all the colour has been drained from them.",
                    
                    "He waits for a fish. I hear him whispering to himself, and it sounds like he's talking through a smile.",
                    
                    "#c '... find who it was. They're gonna fucking suffer. I'll find that little pig. They're gonna regret it. Haha. I'm gonna get them. ...'"
                };
                
                case 4 : return new[]
                {
                    "#c 'Hate this fucking town. I deserve two fish today.'",
                    
                    "#f 'You should know the rules by now, you come here every day.'",
                    
                    "#c 'Wait... it's so simple. You know who comes to this store every day. You know who it is, don't you? Tell me. Tell me!'"
                };
                
                default: return null;
            }
        }
    }

    protected override string[] Thanks
    {
        get
        {
            // Read by Customer.Thank, which plays the day's lines before running the callback it
            // receives.
            switch (GameTime.GetDay())
            {
                case 1: return new[]
                {
                    "#c He pays full price. 'Nothing in this town that mayor hasn't got his nose in. Annoys me sometimes.'"
                };
                
                case 2 : return new[]
                {
                    "#c 'Cheers.' As he walks off, he mumbles something to himself, and I make out the word \"curse\"."
                };
                
                case 3 : return new[]
                {
                    "#f I put the fish on the counter for him.",
                    
                    "He snatches his food violently, his fingers hitting the wooden counter so hard that I could have sworn I saw his fingernails smash back and dig into his fingers.",

                    "He storms off without another word."
                };

                case 4: return new[]
                {
                    "#f He runs off."
                };

                default: return null;
            }
        }
    }

    public override void AfterGreet()
    {
        switch (GameTime.GetDay())
        {
            case 1:
                // Hiding the customer with the default version also sets its sprite to index 0,
                // which is why the callback re-shows it with CustomerID to restore index 1. The
                // mayor name has no sprite list, so its sprite is untouched.
                BackgroundManager.EditOverlay("customer", false);
                BackgroundManager.EditOverlay("mayor", true);
                // The callback runs only after the mayor's lines finish. It restores Ford's
                // overlay and then adds the Turn Away button.
                Dialogue.NewMessage(Mayor.INTERRUPT_MESSAGE, delegate
                {
                    BackgroundManager.EditOverlay("customer", true, CustomerID);
                    BackgroundManager.EditOverlay("mayor", false);
                    base.AfterGreet();
                });
                break;
            
            case 4:
                Dialogue.NewMessage(new[]
                {
                    "#f An idea forms in my head. A twisted, vile, beautiful idea."
                },
                    delegate
                {
                    // The second dialogue starts from the first one's callback so the two play in
                    // order. The Turn Away button appears only after the last line.
                    Dialogue.NewMessage(new[]
                    {
                        "'You won't tell anyone?'",
                    
                        "#c 'I promise.'",
                    
                        "#f 'It was the mayor.'",
                    
                        "#c 'That dickhead...'"
                    },
                        delegate
                    {
                        base.AfterGreet();
                    });
                }, 0.18f);
                break;

            // Days 2 and 3, and any other day, go straight to the base button.
            default: base.AfterGreet();
                break;
        }
    }

    public override void RegisterEvents()
    {
        // Four day pairs of registrations, an arrival then an abort, with each lambda capturing
        // this instance. Day 1 pairs (1, 10, 0) with (1, 15, 30).
        GameTime.RegisterEvent(1, 10, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(1, 15, 30, () => Register.CustomerAbortsStatic(this));
        
        GameTime.RegisterEvent(2, 9, 5, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(2, 11, 0, () => Register.CustomerAbortsStatic(this));
        
        GameTime.RegisterEvent(3, 12, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(3, 13, 0, () => Register.CustomerAbortsStatic(this));
        
        GameTime.RegisterEvent(4, 7, 0, () => Register.CustomerArrivesStatic(this));
        GameTime.RegisterEvent(4, 14, 0, () => Register.CustomerAbortsStatic(this));
    }
}
