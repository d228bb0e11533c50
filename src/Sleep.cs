/*
 * Runs the player's sleep, dream and wake-up cycle through one scene-wide instance that the static
 * methods reach. The player must be allowed to sleep, be in bed and have the lamp off. Holding
 * either Control key then fades the screen to black, and once it is fully black sleep starts and
 * game time speeds up. Every minutesPerRest/sleepAccelerationSpeed seconds of frame time the
 * player rests one unit, and releasing the key fades back and ends sleep. Dreams set game time
 * scale to 0, show dialogue for the current day and pass WakeUp to the dialogue call. WakeUp
 * restores sound, visuals and flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sleep : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and used by every static method, so those need an awakened Sleep in the
    /// scene.
    /// </summary>
    private static Sleep instance;

    /// <summary>
    /// minutesPerRest is an int but is divided by a float, so the defaults give 1/4 = 0.25 seconds
    /// per rest tick.
    /// </summary>
    private void Awake() { instance = this; timer = minutesPerRest / sleepAccelerationSpeed; }

    [SerializeField] private int minutesPerRest = 1;
    [SerializeField] private float sleepAccelerationSpeed = 4f;
    private bool allowedToSleep;
    /// <summary>
    /// Starts true, so a player who begins in bed can close their eyes before ever clicking the
    /// bed.
    /// </summary>
    private bool inBed = true;
    private float timer;
    private bool isSleeping;
    /// <summary>
    /// While set, Update skips all sleep handling. StartDream sets it and WakeUp clears it.
    /// </summary>
    private bool isDreaming;
    /// <summary>
    /// While set, Update skips all sleep handling. AwakeDeath sets it and SetIsDead can clear it.
    /// </summary>
    private bool isDead;
    [SerializeField] private GameObject sleepClickBlocker;
    [SerializeField] private Image image;
    [SerializeField] private Lamp lamp;
    /// <summary>
    /// Runs from 0 (eyes open) to 1 (eyes fully closed) and drives both the black overlay's alpha
    /// and the ambience volume.
    /// </summary>
    private float fadeValue;
    /// <summary>
    /// Ensures the tutorial opens on the first allowed bed click only. After that, T shows it
    /// again.
    /// </summary>
    private bool hadTutorial;


    /// <summary>
    /// Goes straight to the dream text without StartDream, so isDreaming is not set and time scale
    /// and cursor lock are left as they are.
    /// </summary>
    public void TheFirstDream() { End3DAndStartText(); }



    
    // DEBUG
    public static void DEBUG_GetOutOfBed() { instance.inBed = false; }


    /// <summary>
    /// Gates both ClickBed and all of Update's sleep handling.
    /// </summary>
    public static void AllowSleep() { instance.allowedToSleep = true; }
    public static void DisallowSleep() { instance.allowedToSleep = false; }


    /// <summary>
    /// When sleep is not allowed, this only shows a refusal line and does not change inBed.
    /// </summary>
    public void ClickBed()
    {
        if (allowedToSleep)
        {
            Travel.ToBed();
            inBed = true;

            // Get Out button if lamp is on
            if (lamp.isOn == true)
                Buttons.NewButton2("Exit Bed", () =>
                {
                    Travel.ToBedroomFromBed();
                });

            // Guarded by hadTutorial, so later bed clicks skip the tutorial.
            if (hadTutorial != true)
            {
                TutorialMessage();
                hadTutorial = true;
            }
        }
        else
            Dialogue.NewMessage(new string[] { "#f I shouldn't sleep right now." });
    }


    private void TutorialMessage()
    {
        Dialogue.NewMessage(new string[]
        {
            "#x [Hold L or R CONTROL to hold your eyes closed and sleep. Your lamp must be off to sleep.]",
            "[Click the time display to toggle between 12 & 24 hour time.]",
            "[You can still hear sounds when you're asleep. It goes without saying, but sleep with your front door locked.]",
            "[You can press T when in bed to read this tutorial again.]",
        });
    }


    private void Update()
    {
        // Dead, dreaming or not-allowed states freeze fade, timer and tutorial input entirely.
        if (isDead != true && isDreaming != true && allowedToSleep == true) // Stops sleeping
        {
            // Control isSleeping
            if (inBed == true && lamp.isOn == false)
                ControlSleepValue();


            // Update time if sleeping
            if (isSleeping == true)
            {
                // Counts down in frame time, and only while isSleeping is set.
                timer -= Time.deltaTime;

                if (timer <= 0f)
                {
                    // Refills the timer from scratch, so overshoot past zero is dropped. With the
                    // defaults, one rest unit is granted about every 0.25 seconds.
                    timer = minutesPerRest / sleepAccelerationSpeed;
                    Player.Rest(1);
                }
            }


            // Instruction message
            if (inBed == true && isSleeping == false && Input.GetKeyDown(KeyCode.T))
                TutorialMessage();
        }




        // Declared as a local function of Update, so only the in-bed, lamp-off branch above can
        // call it.
        void ControlSleepValue()
        {
            if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
            {
                // Hold eyes closed
                sleepClickBlocker.SetActive(true);

                // Closing rises by 1 per second, so holding Control takes about one second to go
                // fully dark.
                if (fadeValue < 1f)
                    fadeValue += 1f * Time.deltaTime;
                else if (fadeValue > 1f)
                {
                    fadeValue = 1f;
                    StartSleep();
                }
            }
            else
            {
                // Open eyes
                if (fadeValue > 0f)
                {
                    // Only the clamped value from the sleep branch is exactly 1, and the next line
                    // moves it below 1. EndSleep therefore runs once and only if sleep had
                    // started.
                    if (fadeValue == 1)
                        EndSleep();

                    // Opening falls at 2 per second, twice as fast as closing, so a fully closed
                    // fade clears in about half a second.
                    fadeValue -= 2f * Time.deltaTime;

                    // Fires on each opening frame once the fade is below 0.4, not just once.
                    if (fadeValue < 0.4)
                        Difficulty.OpenedEyes();

                }
                else if (fadeValue < 0f)
                {
                    // Clicks stay blocked until the fade has undershot 0 and been clamped here.
                    fadeValue = 0f;
                    sleepClickBlocker.SetActive(false);
                }
            }

            image.color = new Color(0, 0, 0, fadeValue);
            // Passes 0 with eyes open and -20 with eyes fully closed.
            AudioManager.SetFloat("AmbienceVolume", fadeValue * -20f);
        }
    }


    void StartSleep()
    {
        isSleeping = true;
        BackgroundManager.MoveToInstant("");
        // Passes sleepAccelerationSpeed, the same divisor used for the rest timer.
        GameTime.UpdateTimeScale(sleepAccelerationSpeed);
    }

    void EndSleep()
    {
        isSleeping = false;
        BackgroundManager.MoveToInstant("bed");
        // Restores a time scale of 1.
        GameTime.UpdateTimeScale(1f);
    }

    public static void StopWhatYoureDoingStatic(bool removeFromBed = false)
    {
        instance.StopWhatYoureDoing(removeFromBed);
    }

    /// <summary>
    /// Forces a full return to the awake state: fade, overlay, ambience, click blocker, buttons and
    /// time scale. The background is switched to bed only if the eyes were at least partly closed.
    /// </summary>
    void StopWhatYoureDoing(bool removeFromBed = false)
    {
        if (fadeValue > 0)
            BackgroundManager.MoveToInstant("bed");

        // Without this flag, the player stays in bed and can close their eyes again right away.
        if (removeFromBed == true)
            inBed = false;

        BackgroundManager.ClearOverlays();
        isSleeping = false;
        fadeValue = 0f;
        image.color = new Color(0, 0, 0, 0);
        AudioManager.SetFloat("AmbienceVolume", 0f);
        sleepClickBlocker.SetActive(false);
        Difficulty.OpenedEyes();
        Buttons.Clear();
        GameTime.UpdateTimeScale(1f);
    }


    public static void AwakeDeathStatic()
    {
        instance.AwakeDeath();
    }

    /// <summary>
    /// Resets sleep first so the overlay and time scale are back to normal. Setting isDead then
    /// stops Update from restarting sleep.
    /// </summary>
    void AwakeDeath()
    {
        StopWhatYoureDoing();
        isDead = true;
        Player.Die();
    }


    public static void SetIsDead(bool isDead)
    {
        instance.isDead = isDead;
    }

    /// <summary>
    /// Clears the bed and sleep flags and time scale, but leaves fadeValue, the overlay and the
    /// click blocker as they are.
    /// </summary>
    public static void GetOutOfBed()
    {
        instance.inBed = false;
        instance.isSleeping = false;
        BackgroundManager.MoveToInstant("bed");
        GameTime.UpdateTimeScale(1f);
    }

    public static bool GetIsSleeping()
    {
        return instance.isSleeping;
    }




    // DREAM
    public static void StartDreamStatic()
    {
        instance.StartDream();
    }

    /// <summary>
    /// Sets game time scale to 0 while dreaming, and locks and hides the cursor.
    /// </summary>
    public void StartDream()
    {
        isDreaming = true;
        GameTime.UpdateTimeScale(0f);

        BackgroundManager.MoveToInstant("dream");

        // Lock cursor
        Cursor.lockState = CursorLockMode.Locked;
        GameCursor.SetCursorVisible(false);
    }

    public static void EndDreamStatic()
    {
        instance.End3DAndStartText();
    }

    /// <summary>
    /// Undoes the cursor lock from StartDream, starts the underwater loop, and passes WakeUp to the
    /// dialogue call.
    /// </summary>
    public void End3DAndStartText()
    {
        BackgroundManager.MoveToInstant("brain");

        // Unlock cursor
        Cursor.lockState = CursorLockMode.None;
        GameCursor.SetCursorVisible(true);

        // Play Ambience
        AudioManager.Play("underwater");

        // Start dialogue
        Dialogue.NewMessage(GetDreamTextFromDay(GameTime.GetDay()), WakeUp);
    }

    /// <summary>
    /// Unlocks and shows the cursor itself before waking, instead of going through
    /// End3DAndStartText.
    /// </summary>
    public static void Day4WakeUp()
    {
        Cursor.lockState = CursorLockMode.None;
        GameCursor.SetCursorVisible(true);
        instance.WakeUp();
    }

    // WAKE UP
    public static void WakeUpStatic()
    {
        instance.WakeUp();
    }

    /// <summary>
    /// The underwater loop started for the dream text is stopped here. isDreaming is cleared so the
    /// Update sleep logic can run again, and isSleeping so the player wakes up awake.
    /// </summary>
    public void WakeUp()
    {
        // Audio
        AudioManager.Play("wakeUp");
        AudioManager.Play("wakeUpWhite");
        AudioManager.Stop("underwater");



        isDreaming = false;
        isSleeping = false;

        // Visuals
        BackgroundManager.MoveToInstant("bed");

        // Reset stress levels
        Difficulty.OpenedEyes();

        // Day 1 starts the ambience and crickets and shows the opening instructions. Other days
        // only reset time scale and the eye-closing visuals and sound.
        if (GameTime.GetDay() == 1)
        {
            // Start game audio
            AudioManager.SetFloat("AmbienceLowPass", 700f);
            AudioManager.Play("beachAmbience");
            // Crickets start at -80.
            AudioManager.SetFloat("CricketsVolume", -80f);
            AudioManager.Play("crickets");

            // Start instructions
            Dialogue.NewMessage(new string[]
            {
                "#f ...",
                "'Ugh... why did that memory resurface? Whatever. Time to get up.'",
                "#x [Use LEFT CLICK to interact with the environment when you're finished with dialogue.]"
            });
        }
        else
        {
            // Reset visual state
            GameTime.UpdateTimeScale(1f);
            // These lines undo what a half-closed or fully closed fade left on screen and in the
            // mixer.
            fadeValue = 0f;
            image.color = new Color(0, 0, 0, 0);
            sleepClickBlocker.SetActive(false);
            AudioManager.SetFloat("AmbienceVolume", 0f);
        }
    }


    /// <summary>
    /// Covers days 1 to 3. Any other day logs a warning and returns null, which is then passed to
    /// the dialogue.
    /// </summary>
    string[] GetDreamTextFromDay(int day)
    {
        switch (day)
        {
            case 1:
                return new string[]
                {
                    "#x [Please adjust your brightness so that you can clearly see the detail in the icon above.]",
                    "#f 'You've got quite the appetite.'",
                    "#s 'It's so good. Thanks for catching it, Dad!'",
                    "#f 'You're welcome, bud.'",
                    "#s 'I wish you weren't allergic and we could eat fish together.'",
                    "#f 'Me too.'",
                    "#s 'When I grow up, I'm gonna invent a fish that doesn't make you allergic and we can eat together.'",
                    "#f 'Haha, I can't wait.'",
                };
            case 2:
                return new string[]{
                    "#m 'Okay, here's my idea - increase your selling price. Way high. Like, a thousand dollars each.'",
                    "#f 'How is that solving the problem? I'm starting to see it happen to my son. You know how powerful this is.'",
                    "'I'm telling you, this will not deter them because they CAN and WILL pay those prices.'",
                    "#m 'You misunderstand - that's exactly it! You give me most of your profits and I'll use it to invest in research into our predicament, yes I will.'",
                    "'So. What do you say?'"
                };
            case 3:
                return new string[]{
                    "#f 'I've had enough. Things aren't getting better, and I know exactly why. How could you be so selfish?'",
                    "#m 'What are you talking about?'",
                    "#f 'Don't play dumb. I'll tell them what you're doing with the money. How's that going to look for someone in your position? With a greenhouse on your roof?'",
                    "#m ...",
                    "'Fine. I'll do something about it. I've got just the thing to put an end to your concerns, yes I do.'"
                };
            default:
                Debug.LogWarning("Tried to get dream text with invalid day");
                return null;
        }
            
    }


}
