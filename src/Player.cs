/*
 * Holds the player's fish count, fatigue, items and per-day dream flags in one instance behind
 * static accessors. SoftSave copies day, fish, fatigue and items into private fields, and GameTime
 * calls it at each 06:00. SoftLoad writes them back and restarts that day through
 * GameTime.RetryDayStatic. Both game-over paths stop time, show a dialogue, then after a delay
 * offer Checkpoint (SoftLoad) or Restart (scene reload).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField] Text fishText;
    /// <summary>
    /// Every change goes through AddFish or RemoveFish so the on-screen count stays in step.
    /// </summary>
    int fish = 3;
    
    /// <summary>
    /// Kept within 0 to 100 by the clamps in Tire and Rest.
    /// </summary>
    [SerializeField] int fatigue;
    /// <summary>
    /// Indexed as day - 1, so only days 1 to 4 are valid; RetryDay skips its day + 1 reset on day
    /// 4, which keeps the index at most 3.
    /// </summary>
    bool[] hadDreamforDay = new bool[4];

    bool hasStorageKey;
    bool hasHerring;

    static Player instance;

    void Awake() //singleton
    {
        instance = this;
        instance.fishText.text = instance.fish.ToString();
    }

    public static int GetFish() => instance.fish;
    public static void AddFish(int fishToAdd) 
    {
        instance.fish += fishToAdd;
        instance.fishText.text = instance.fish.ToString();
    }
    public static void RemoveFish(int fishToRemove) 
    {
        instance.fish -= fishToRemove;
        instance.fishText.text = instance.fish.ToString();
    }

    public static int GetFatigue() => instance.fatigue;

    public static bool GetHasStorageKey() => instance.hasStorageKey;
    public static void ObtainKey() => instance.hasStorageKey = true;

    public static bool GetHasHerring() => instance.hasHerring;
    public static void ObtainHerring() => instance.hasHerring = true;

    public static void Tire(int fatigueToAdd) //called by GameTime at set minute intervals
    {
        instance.fatigue += fatigueToAdd;
        // Example: fatigue 99 plus Tire(5) gives 104, clamped to 100.
        if (instance.fatigue >= 100)
        {
            instance.fatigue = 100;
        }
    }

    public static void Rest(int fatigueToRemove) //called by anything becoming additive sleep, to refresh fatigue count and set off the timer again
    {
        instance.fatigue -= fatigueToRemove;

        // Example: fatigue 20 minus Rest(30) gives -10, clamped to 0.
        if (instance.fatigue <= 0)
        {
            instance.fatigue = 0;
        }
    }

    public static void Die() //game over in most circumstances
    {
        // Runs as the dialogue's callback once the verse has played; the coroutine is started on
        // the instance because a static method has no MonoBehaviour of its own to start one.
        void DeathCutscene()
        {
            BackgroundManager.MoveToInstant("");
            AudioManager.Play("death");
            instance.StartCoroutine(DelayedJerryDeath());
        }

        // Time is stopped first so no further minutes, fatigue or scheduled events fire during the
        // cutscene.
        GameTime.StopTime();
        AudioManager.Stop("beachAmbience");
        AudioManager.Stop("crickets");

        BackgroundManager.MoveToInstant("death");
        Dialogue.NewMessage(new string[] { "#d YOU",
                                           "A LARGER SIN THAN GLUTTON IS TO ROB SOMEONE OF NEED",
                                           "IT SADDENS ME, HOW COULD YOU BE SO BLIND TO YOUR OWN GREED",
                                           "I KNOW YOU ATE WHAT FISH WERE MINE AND DON'T ADMIT IT STILL",
                                           "SO IF I MUST REACH DOWN YOUR THROAT TO GET THEM BACK, I WILL" }, DeathCutscene, 0.02f);
    }

    /// <summary>
    /// Waits 10 seconds before the buttons; Checkpoint replays the day from the last 06:00 save,
    /// Restart reloads the active scene by build index.
    /// </summary>
    internal static IEnumerator DelayedJerryDeath()
    {
        yield return new WaitForSeconds(10f);
        Buttons.NewButton1("Checkpoint", () => instance.SoftLoad());
        Buttons.NewButton2("Restart", () => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex));
    }

    public static void DisobeyMayorGameOver()
    {

        void DeathCutscene()
        {
            instance.StartCoroutine(DelayedDisobeyMayorDeath());
        }

        // Unlike Die, this also aborts fishing, clears buttons and marks the player dead;
        // RetryDay's SetIsDead(false) undoes that on Checkpoint.
        Fishing.Abort();
        Buttons.Clear();
        Sleep.SetIsDead(true);
        GameTime.StopTime();
        AudioManager.Stop("beachAmbience");
        AudioManager.Stop("crickets");

        BackgroundManager.MoveToInstant("");
        BackgroundManager.ClearOverlays();
        Dialogue.NewMessage(new string[] { "#x [You failed to meet the mayor at your door. You know the consequences of a decision like this, and cannot live with it.]" }, DeathCutscene, 0.03f);
    }

    internal static IEnumerator DelayedDisobeyMayorDeath()
    {
        yield return new WaitForSeconds(3f);
        Buttons.NewButton1("Checkpoint", () => instance.SoftLoad());
        Buttons.NewButton2("Restart", () => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex));
    }


    public void EatHerring()
    {
        void After()
        {
            BackgroundManager.EditOverlay("eatingFish", false);
        }

        // Without herring only a message is shown and the overlay is never opened.
        if (!hasHerring)
        {
            Dialogue.NewMessage(new string[] { "#f I don't have any food in my fridge." }, null, 0.03f);
            return;
        }
        BackgroundManager.EditOverlay("eatingFish", true);
        // Only days 1 to 4 have text, and each passes After so the overlay closes when its
        // dialogue ends.
        switch (GameTime.GetDay()) {
            case 1:
                Dialogue.NewMessage(new string[] { "#f My thoughts wander as I eat.",
                                                   "The mayor suggested herring to me one day. He said he didn't want me to feel 'left out'.",
                                                   "I hadn't had one before (they don't spawn around here). To his credit, it was fine. It's the only fish I can still eat without a reaction." }, After, 0.03f);
                break;
            case 2:
                Dialogue.NewMessage(new string[] { "#f Across the table is a rubber band. It reminds me of something I read in a book when I was young.",
                                                   "\"An elastic material springs back to its original shape after deformation. A plastic material is the opposite: when it deforms, it stays deformed.\"",
                                                   "\"Now, consider the impact of humanity on Earth. Do the consequences of our actions just vanish? No. They linger.\"" }, After, 0.03f);
                break;
            case 3:
                Dialogue.NewMessage(new string[] { "#f You'd think I'd be bored of this fish by now. Somehow, herring always tastes like comfort." }, After, 0.03f);
                break;
            case 4:
                Dialogue.NewMessage(new string[] { "#f I eat the whole fish in mental silence. I don't want to think." }, After, 0.03f);
                break;
        }
    }

    public static void SoftSaveStatic() => instance.SoftSave();

    private void SoftSave()
    {
        // The saved day is the one RetryDay later restarts from 06:00.
        daySave = GameTime.GetDay();
        fishSave = fish;
        fatigueSave = fatigue;
        keySave = hasStorageKey;
        herringSave = hasHerring;

        Travel.SoftSave();
        
    }

    /// <summary>
    /// Fields are restored before RetryDayStatic; RetryDay calls BeginTime, which runs SixAM and
    /// calls SoftSaveStatic again, so the save is rewritten with these restored values.
    /// Travel.SoftLoad runs only after the clock has been reset.
    /// </summary>
    private void SoftLoad()
    {
        fish = fishSave;
        fishText.text = fish.ToString();
        fatigue = fatigueSave;
        hasStorageKey = keySave;
        hasHerring = herringSave;

        GameTime.RetryDayStatic(daySave);
        Travel.SoftLoad();
        if (daySave == 1)
        {
            Sleep.DisallowSleep(); //called here because the old sleeping player state needs to be in place before being disabled. almost exclusively done so a potential mid-dream slip off the truck doesn't result in being stuck there forever
        }
    }

    private int daySave;
    private int fishSave;
    private int fatigueSave;
    private bool keySave;
    private bool herringSave;

    /// <summary>
    /// Day 1 maps to index 0 and day 4 to index 3.
    /// </summary>
    public static bool GetHadDreamForDay(int day) => instance.hadDreamforDay[day - 1];
    public static void SetHadDreamForDay(int day, bool hadDream) => instance.hadDreamforDay[day - 1] = hadDream;
}
