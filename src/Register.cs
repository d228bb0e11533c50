using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Register : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the customer currently at the register; the rest wait in arrival order.
    /// </summary>
    List<Customer> waitingLine = new();
    
    static Register instance;
    bool playerAtRegister;

    [SerializeField] SpriteRenderer dragFishIcon;
    [SerializeField] UnityEngine.UI.Image dragFishImage;

    public static void Reset()
    {
        Centre.PersonLeaves();
        instance.waitingLine = new();
    }

    void Awake() //singleton
    {
        instance = this;
    }

    public void CustomerArrives(Customer customer) //customers add themselves to the queue
    {
        waitingLine.Add(customer);
        // The bell rings only for the first customer, since later arrivals wait behind them and
        // are brought forward by NextCustomer.
        if (waitingLine.Count == 1)
        {
            AudioManager.PlayOneShot("bell", 1.5f);
            Centre.PersonArrives();
        }
    }
    public static void CustomerArrivesStatic(Customer customer) => instance.CustomerArrives(customer);

    public void CustomerAborts(Customer customer) //called when a customer's panic is countered
    {
        if (waitingLine.Contains(customer)) //so if in the middle of dialogue, customer spotted at register and approaches, queue exiting will be postponed
        {
            
            if (Sleep.GetIsSleeping())
            {
                AudioManager.PlayOneShot("walkAway", 0.3f); //subject to volume change, just where it happens to be
            }
            else
            {
                AudioManager.PlayOneShot("walkAway", 1.5f); //subject to volume change, just where it happens to be
            }
                

            // Only the front customer is shown at the register, so only that removal updates the
            // scene and advances the queue.
            if (waitingLine[0] == customer) //panicking customer was at the register
            {
                waitingLine.Remove(waitingLine[0]);
                Centre.PersonLeaves();
                if (playerAtRegister)
                {
                    playerAtRegister = false;
                    customer.CloseOverlay();
                }
                if (waitingLine.Count != 0)
                {
                    StartCoroutine(NextCustomer());
                }
            }
            else //lazy implementation, but to prevent confusing action order happening when the player spots a missed customer
            {
                waitingLine.Remove(customer);
            }
            // Any abort counts as a failure, whether the customer was at the front or still
            // waiting.
            Difficulty.Fail();
            customer.FailedPotentiallyRequiredMeeting();

        }
    }
    public static void CustomerAbortsStatic(Customer customer) => instance.CustomerAborts(customer);
    public static void SendCustomerAway()
    {
        // Guarding against an empty queue avoids an index error on waitingLine[0].
        if(instance.waitingLine.Count == 0)
        {
            Debug.LogWarning("Attempted to turn customer away when no customers are at register");
            return;
        }
        CustomerAbortsStatic(instance.waitingLine[0]);
    }

    public void ApproachRegister() //called when player clicks on the register and there's someone to serve
    {
        if (waitingLine.Count == 0)
        {
            Dialogue.NewMessage(new string[] { "#f There's no one at the register at the moment." }, null, 0.03f);
            return;
        }
        playerAtRegister = true;
        waitingLine[0].Greet();
        if (Player.GetFish() > 0)
        {
            dragFishIcon.enabled = true;
            dragFishImage.enabled = true;
        }
        
        if (!GameUI.GetFishUIActive())
        {
            GameUI.SetFishUIActive(true);
        }
    }

    public void FishermanLeavesRegister()
    {
        playerAtRegister = false;
        waitingLine[0].CloseOverlay();
    }

    public void SatisfyCustomer() //when player right clicks
    {
        // The customer is captured now because the queue can change before Thank's callback runs.
        Customer customer = waitingLine[0];

        // Removing from the queue is deferred until the thanks dialogue finishes, so the customer
        // stays at index 0 until then.
        void CustomerLeaves()
        {
            playerAtRegister = false;
            customer.CloseOverlay();
            waitingLine.Remove(customer);
            Centre.PersonLeaves();
            AudioManager.PlayOneShot("walkAway", 1.5f);

            if (waitingLine.Count != 0)
            {
                StartCoroutine(NextCustomer());
            }
        }

        customer.Thank(CustomerLeaves);

        

        Difficulty.Succeed();
    }

    private IEnumerator NextCustomer()
    {
        yield return new WaitForSeconds(0.5f);

        AudioManager.Play("bell");

        Centre.PersonArrives();
    }

    public static void FishDrop()
    {
        // Assumes a customer is at the front of the queue; SatisfyCustomer indexes waitingLine[0]
        // without a check.
        if(Player.GetFish() > 0)
        {
            instance.SatisfyCustomer();
            Player.RemoveFish(1);
    
            instance.dragFishIcon.enabled = false;      //weirdly the auto deactivation from elsewhere wasn't working?
            instance.dragFishImage.enabled = false;
        }
    }
}
