/*
 * Base for shop customers: subclasses supply an ID, per-day Greeting and Thanks lines, and event
 * registration. Greet shows the customer overlay with the sprite chosen by CustomerID. It plays
 * Greeting only on the first visit and then offers a Turn Away button. RenewGreeting re-arms the
 * greeting.
 */
using UnityEngine;

public abstract class Customer : MonoBehaviour
{
    protected bool hasBeenGreeted;
    
    public abstract int CustomerID { get; }
    protected abstract string[] Greeting { get; }
    protected abstract string[] Thanks { get; }

    public abstract void RegisterEvents();

    public virtual void Greet()
    {
        BackgroundManager.NoBackgroundInstant();
        BackgroundManager.EditOverlay("customer", true, CustomerID);
        
        if (!hasBeenGreeted)
        {
            Dialogue.NewMessage(Greeting, AfterGreet);
            hasBeenGreeted = true;
        }
        else
        {
            // A repeat Greet skips the dialogue and goes straight to the button.
            EnableTurnAwayButton();
        }
    }

    public virtual void AfterGreet()
    {
        EnableTurnAwayButton();
    }

    private void EnableTurnAwayButton()
    {
        Buttons.NewButton2("Turn Away", Register.SendCustomerAway);
    }

    public virtual void FailedPotentiallyRequiredMeeting()
    {
        
    }

    public void CloseOverlay()
    {
        BackgroundManager.EditOverlay("customer", false);
        BackgroundManager.MoveToInstant("centre");
        Buttons.Clear();
    }
    
    public virtual void Thank(System.Action customerLeaves)
    {
        Dialogue.NewMessage(Thanks, customerLeaves);
    }

    public void RenewGreeting()
    {
        hasBeenGreeted = false;
    }
}
