/*
 * Tracks a satisfaction score that Fail lowers, and moves an intruder through three positions:
 * outside, doorway and bedroom. Check compares the score with a per-day cutoff to plan a death;
 * AllowMovement, only while the score is negative, may advance the intruder one step, and kills
 * only from the bedroom with a planned death. OpenedEyes plays a spotted animation and starts a
 * cooldown that holds movement. Every method is static and acts on the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Difficulty : MonoBehaviour
{
    static Difficulty instance;
    int satisfaction;
    bool plannedDeath;
    [SerializeField] bool invincible; //set this in inspector to prevent the player from dying
    bool day4invincible;
    Location enemyLocation; //0 = outside; 1 = doorway; 2 = bedroom
    [SerializeField] Intruder intruderScript;
    [SerializeField] Transform bedview; //for checking if the player is rotated enough for them to see the enemy
    int cooldown; //wait a few movement checks before the enemy moves again when they get spotted

    void Awake ()
    {
        instance = this;
    }
    public static void Fail()
    {
        instance.satisfaction--;
    }
    public static void Succeed()
    {
    }
    public static void Check()
    {
        // Strict comparison: on day 2 (cutoff -4) a score of -5 plans death but -4 does not. Day
        // 4's cutoff of -1000 would need over a thousand failures.
        instance.plannedDeath = instance.satisfaction < GetCutoff();
        if (instance.plannedDeath)
            GameTime.EnsureDeath();
    }

    public static void ResetEnemyPosition()
    {
        instance.enemyLocation = Location.OUTSIDE;
        instance.intruderScript.Outside();
    }
    public static void ResetDifficulty()
    {
        ResetEnemyPosition();
        instance.satisfaction = 0;
        instance.plannedDeath = false;
    }
    public static void DayFourImmunity()
    {
        instance.day4invincible = true;
    }

    static int GetCutoff()
    {
        switch (GameTime.GetDay())
        {
            case 1:
                return 0;
            case 2:
                return -4;
            case 3:
                return -9;
            case 4:
                return -1000;
            // An unknown day falls back to day 1's cutoff of 0.
            default:
                Debug.LogWarning("Could not detect day");
                return 0;
        }
    }

    public static void AllowMovement()
    {
        // With a score of zero or more the intruder neither moves nor counts down its cooldown.
        if (instance.satisfaction < 0)
        {
            if (instance.cooldown > 0)
            {
                instance.cooldown--;
                // When the cooldown runs out, the intruder is shown again where it stood; outside
                // has no case because OpenedEyes never starts a cooldown there.
                if (instance.cooldown == 0)
                {
                    switch (instance.enemyLocation){
                        case Location.CENTRE:
                            instance.intruderScript.InDoorway();
                            break;
                        case Location.BEDROOM:
                            instance.intruderScript.BehindWardrobe();
                            break;
                    } 
                }
            }
            else
            {
                // Random.Range with ints excludes the maximum, so success needs a roll of 2 or
                // more: a score of -1 gives chance 3 and odds 1/3, a score of -4 gives chance 6
                // and odds 4/6.
                int chance = -instance.satisfaction + 2;
                if (Random.Range(0, chance) > 1 && !instance.day4invincible){
                    switch (instance.enemyLocation){
                        case Location.OUTSIDE:
                            // A locked door uses one successful roll to unlock it; a later roll
                            // opens it and moves the intruder to the doorway.
                            if (Door.GetIsDoorLocked()){
                                Door.TheyUnlock();}
                            else{
                                Door.TheyOpenDoor();
                                instance.enemyLocation = Location.CENTRE;
                                instance.intruderScript.InDoorway();}
                            break;
                        case Location.CENTRE:
                            instance.enemyLocation = Location.BEDROOM;
                            instance.intruderScript.BehindWardrobe();
                            break;
                        case Location.BEDROOM:
                            // Without a planned death the intruder stays in the bedroom and
                            // further rolls change nothing.
                            if (instance.plannedDeath)
                            {
                                Debug.Log("Player death");
                                if (!instance.invincible)
                                {
                                    Sleep.AwakeDeathStatic();
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    public static bool GetIsInvincible()
    {
        return instance.invincible;
    }

    public static void OpenedEyes()
    {
        if (instance.cooldown == 0){
            if (instance.enemyLocation == Location.CENTRE){
                instance.intruderScript.DoorwayAnim();
                instance.cooldown = 3;
            }
            else if (instance.enemyLocation == Location.BEDROOM && instance.bedview.position.x > -36f)
            {
                instance.intruderScript.WardrobeAnim();
                instance.cooldown = 3;
            }
        }
    }

    /// <summary>
    /// Draws one box per possible roll, filled at value, with boxes from index 2 on inside a yellow
    /// tag: maxExclusive 4 and value 2 give □□&lt;color=yellow&gt;■□&lt;/color&gt;.
    /// </summary>
    string ShowRandomForFun(int maxExclusive, int value)
    {
        string result = "";
        for (int i = 0; i < maxExclusive; i++){
            if (i == value) result += "■";
            else result += "□";
            if (i == 1) result += "<color=yellow>";
        }
        result += "</color>";
        return result;
    }

    enum Location
    {
        OUTSIDE,
        CENTRE,
        BEDROOM
    }
}
