/*
 * Moves the player between locations and plays first-visit text for some of them, mostly through
 * BackgroundManager, AudioManager and Dialogue. A single instance stores itself in Awake, so the
 * static methods can reach its flags and serialized credits. One-time flags choose between
 * first-visit and repeat behaviour for waking, the pier, the puzzle box and the manor. SoftSave
 * copies three of those flags into an array and SoftLoad writes them back, so a load returns only
 * those three to their last saved values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Methods to transition between scenes
/// </summary>
public class Travel : MonoBehaviour
{
    /// <summary>
    /// Stays true until ToBedroomFromBed first runs or DEBUG_SkipFirstWaking clears it.
    /// </summary>
    private bool firstTimeWaking = true;
    /// <summary>
    /// Only these three flags are covered by SoftSave and SoftLoad; firstTimeWaking and beenToManor
    /// are not.
    /// </summary>
    private bool seenMayorWithWater,
    seenPuzzle,
    solvedPuzzle;
    /// <summary>
    /// Indexes 0, 1 and 2 hold the three flags above in declaration order. The array starts all
    /// false, so SoftLoad before any SoftSave clears all three.
    /// </summary>
    bool[] saves = new bool[3];
    /// <summary>
    /// Set in Awake; any static method called before Awake would find it null.
    /// </summary>
    private static Travel instance;
    private void Awake()
    {
        instance = this;        
    }

    public static void DEBUG_SkipFirstWaking()
    {
        instance.firstTimeWaking = false;
    }

    public void ToBedroom()
    {
        BackgroundManager.MoveTo("bedroom");
    }
    /// <summary>
    /// On the first waking only, this starts game time with GameTime.BeginTime and shows the
    /// controls hint. The flag is cleared right after the message is queued, so later calls just
    /// move to the bedroom.
    /// </summary>
    public static void ToBedroomFromBed()
    {
        BackgroundManager.MoveTo("bedroom");
        AudioManager.Play("bedsheetExit");
        Sleep.GetOutOfBed();
        if (instance.firstTimeWaking)
        {
            GameTime.BeginTime();
            string[] memo =
            {
                "#f --!",
                "Six AM. That bell sound means someone's waiting at the register.",
                "#x [Time in this game will progress when doing anything except reading dialogue - like right now. Spend it wisely.]",
                "[To move between locations, click when the cursor becomes an arrow. Often this will be around the edges of the screen.]"
            };
            Dialogue.NewMessage(memo, null, 0.03f);
            instance.firstTimeWaking = false;
        }
    }
    public void ExamineWindow()
    {
        // Day 3 replaces the usual window text with a different scene.
        if (GameTime.GetDay() == 3)
        {
            string[] memo =
            {
                "#f I look up at the manor. Someone waves to me from one of the windows on the top level.",
                "I wave back. I can't help but smile."
            };
            Dialogue.NewMessage(memo, null, 0.03f);
        }
        else
        {
            string[] memo =
            {
                "#f My bedroom window.",
                "I can see the mayor's manor from here.",
                "A constant reminder..."
            };
            Dialogue.NewMessage(memo, null, 0.03f);
        }
    }
    public void ToCentreThroughDoor()
    {
        BackgroundManager.MoveTo("centre");
        AudioManager.Play("door");
    }
    public void ToCentre()
    {
        BackgroundManager.MoveTo("centre");
    }
    public static void ToDoorStatic()
    {
        instance.ToDoor();
    }
    public void ToDoor()
    {
        BackgroundManager.MoveTo("door");
        Door.ApproachDoor();
    }

    /// <summary>
    /// Without the storage key, the player stays put and only sees the locked-door text.
    /// </summary>
    public void ToStorage()
    {
        if (Player.GetHasStorageKey())
        {
            BackgroundManager.MoveTo("storage");
            AudioManager.Play("door");
        }
        else
        {
            string[] memo ={"#f The storage room. I locked it and lost the damn key."};
            Dialogue.NewMessage(memo, null, 0.03f);
        }

    }
    public void ToStorageFromPuzzle()
    {
        BackgroundManager.MoveTo("storage");
        Buttons.Clear();
    }
    public void ToKitchen()
    {
        BackgroundManager.MoveTo("kitchen");
    }
    /// <summary>
    /// Has three cases. If the puzzle is solved, the box contents are shown. On the first visit, a
    /// remark plays and then the puzzle opens. On any later unsolved visit, the puzzle opens
    /// directly. The Reset and Return buttons are created only when the puzzle itself is shown.
    /// </summary>
    public void ToSlidingPuzzle()
    {
        void GoToPuzzle()
        {
            BackgroundManager.MoveTo("slidingPuzzle");
            Buttons.NewButton1("Reset", Puzzle.ResetPuzzle, true);
            Buttons.NewButton2("Return", ToStorageFromPuzzle);
        }

        if (!instance.solvedPuzzle)
        {
            if (!instance.seenPuzzle)
            {
                instance.seenPuzzle = true;
                string[] memo ={"#f Oh. This is the puzzle box I got him. Didn't know he still had it."};
                Dialogue.NewMessage(memo, GoToPuzzle, 0.03f);
            }
            else
            {
                GoToPuzzle();
            }

        }
        else
        {
            ShowContentsOfBox();
        }
    }
    /// <summary>
    /// Marks the puzzle solved and shows the contents straight away. Later calls to ToSlidingPuzzle
    /// then skip the puzzle.
    /// </summary>
    public static void SolvePuzzle()
    {
        instance.solvedPuzzle = true;
        instance.ShowContentsOfBox();
    }
    /// <summary>
    /// Shows two documents as solvedBox overlay frames 0 and 1, each with its own text. QuitBox
    /// then removes the overlay and jumps to storage without a transition.
    /// </summary>
    private void ShowContentsOfBox()
    {
        BackgroundManager.EditOverlay("solvedBox", true, 0);
        string[] memo =
        {
            "#f Huh. It's a note of Pleonexia's old numbering system. Don't know why he kept this; we all know it."
        };
        Dialogue.NewMessage(memo, NextDocument, 0.03f);
        
        void NextDocument()
        {
            BackgroundManager.EditOverlay("solvedBox", true, 1);
            string[] memo ={
                "This looks like the academic's work, dated years ago. I can still make out the beginning underneath the scribbles.",
            "#c \"Below is my explanation for the fisherman's curse - the extreme urge to consume fish that manifest subcutaneous deposits, and the extreme psychological consequences if we don't.\"",
            "\"I hope my conclusion to this enigma won't mark the end of the mayor's generous funding.\"",
            "\"My theory: bioaccumulation. Not of mercury like Minamata disease, but instead of some particle more addictive than all addictive drugs we know combined.\"",
            "\"I suspect the deposits are the immune system's strange solution to removing these particles from our bloodstream...\"",
            "\"...but I have more concrete answers to the particle's identity and its method of cerebral infiltration.\"",
            "\"After seawater preconcentration, there were no abnormalities (as usual) until I used my newly bought dye for nanopl-\"",
            "#f The rest is unintelligible."
            };
            Dialogue.NewMessage(memo, QuitBox, 0.03f);
        }
        void QuitBox()
        {
            BackgroundManager.EditOverlay("solvedBox", false, 0);
            BackgroundManager.MoveToInstant("storage");
        }
    }

    public void ToPier()
    {
        BackgroundManager.MoveTo("pier");
        AudioManager.Play("door");
        AudioManager.SetFloat("AmbienceLowPass", 22000);
        // The mayor scene plays at most once, and only before hour 5, that is hours 0 to 4.
        // Walking out at a later hour first does not use up the flag.
        if (!seenMayorWithWater && GameTime.GetHour() < 5)
        {
            seenMayorWithWater = true;
            string[] memo = 
            {
                "As I walk out onto the pier in the darkness, a silhouette on the beach in the distance catches my eye.",
                "The mayor (I can tell from his distinctive top hat) is walking down to the shore with a huge bucket.",
                "He walks into the water, fills it up, and heads back. What the hell is he doing?"
            };
            Dialogue.NewMessage(memo, null, 0.03f);
        }
    }
    /// <summary>
    /// Restores the indoor low-pass of 700 that ToPier opened up to 22000.
    /// </summary>
    public void ToCentreFromOcean()
    {
        ToCentreThroughDoor();
        AudioManager.SetFloat("AmbienceLowPass", 700);
    }
    public void ToOcean()
    {
        BackgroundManager.MoveTo("ocean");
        // Only the second button slot is set here; Return goes through OnReturnPressed to
        // ReturnFromOcean.
        Buttons.NewButton2("Return", OnReturnPressed);
    }
    void OnReturnPressed()
    {
        ReturnFromOcean();
    }
    /// <summary>
    /// Also stops any fishing in progress, so leaving the ocean ends it.
    /// </summary>
    public void ReturnFromOcean()
    {
        BackgroundManager.MoveTo("pier");
        Fishing.StopFishingStatic();
    }

    public static void ToBed()
    {
        BackgroundManager.MoveTo("bed");
        AudioManager.Play("bedsheetEnter");
    }

    public static void ToTown()
    {
        BackgroundManager.MoveTo("town");
        AudioManager.SetFloat("AmbienceLowPass", 22000);
        AudioManager.Play("door");
    }
    public static void ToTownFromManor()
    {
        BackgroundManager.MoveTo("town");
    }
    public static void ToManorOutside()
    {
        BackgroundManager.MoveTo("manorOutside");
        AudioManager.SetFloat("AmbienceVolume", 0f);
    }
    public static void PlayBigDoor()
    {
        AudioManager.Play("bigDoor");
    }
    /// <summary>
    /// The first visit shows the courtyard text before entering; later visits enter at once. Both
    /// paths set an ambience volume of -80, the floor of a Unity mixer, after ToManorOutside had
    /// set it to 0.
    /// </summary>
    public static void ToManorFoyer()
    {
        void After()
        {
            BackgroundManager.MoveTo("manorFoyer");
            AudioManager.SetFloat("AmbienceVolume",-80);
        }
        if (!instance.beenToManor)
        {
            instance.beenToManor = true;
            string[] memo =
            {
                "#f The doors are unlocked...",
                "Laid outside the manor on the steps are bloodied knives and hammers.",
                "I hear people running around between the bushes of the courtyard. I get the feeling they're running away from the manor, not toward it..."
            };
            Dialogue.NewMessage(memo, After, 0.03f);
        }
        else
        {
            BackgroundManager.MoveTo("manorFoyer");
            AudioManager.SetFloat("AmbienceVolume",-80);
        }
    }
    /// <summary>
    /// Credits started at the very end of FindNote.
    /// </summary>
    [SerializeField] private Credits normalCredits;
    /// <summary>
    /// Not part of the soft save, so it keeps its value across a SoftLoad.
    /// </summary>
    bool beenToManor = false;

    public static void ToManorHallway()
    {
        BackgroundManager.MoveTo("manorHallway");
    }
    
    public static void ToVault()
    {
        BackgroundManager.MoveTo("vault");
    }

    public static void ToBody()
    {
        BackgroundManager.MoveTo("body");
    }

    /// <summary>
    /// The pocket view opens only after the body text has been read.
    /// </summary>
    public static void ToPocket()
    {
        string[] memo = {"#f The mayor's dead. Someone has done horrors to his body, and his face... well, there isn't much left of it.",
        "Hang on, there's something in his pocket..."};
        Dialogue.NewMessage(memo, () => BackgroundManager.MoveTo("pocket"), 0.03f);
    }
    
    /// <summary>
    /// Runs a chain of dialogue callbacks. First the note overlay and a key hint appear. After
    /// removes the note and shows the vault. After2 blanks the background and stops the beach and
    /// cricket loops. After3 waits 3 seconds and then shows text. After4 waits another 3 seconds,
    /// restores the ambience volume and starts the credits.
    /// </summary>
    public static void FindNote()
    {
        void After()
        {
            BackgroundManager.EditOverlay("note", false, 0);
            BackgroundManager.MoveToInstant("vault");
            string[] memo = {"#f I use the note to enter the code and open the vault."};
            Dialogue.NewMessage(memo, After2, 0.03f);
        }
        void After2()
        {
            BackgroundManager.MoveToInstant("");
            AudioManager.Stop("beachAmbience");
            AudioManager.Stop("crickets");
            string[] memo = {"But when I step inside, as the door closes behind me..."};
            Dialogue.NewMessage(memo, After3, 0.03f);
        }
        void After3()
        {
            // The method is static, so its coroutines run on the stored instance, and they stop if
            // that object is deactivated.
            instance.StartCoroutine(WaitThenReveal());

            IEnumerator WaitThenReveal()
            {
                yield return new WaitForSeconds(3f);
                string[] memo = {"... I can't believe my eyes."};
                Dialogue.NewMessage(memo, After4, 0.03f);
            }

            void After4()
            {
                instance.StartCoroutine(WaitThenCredits());

                IEnumerator WaitThenCredits()
                {
                    yield return new WaitForSeconds(3f);
                    AudioManager.SetFloat("AmbienceVolume", 0f);
                    instance.normalCredits.StartCredits();
                }
            }
        }
        

        BackgroundManager.EditOverlay("note", true, 0);
        string[] memo1 = 
        {
            "#f ...",
            "#x [Press the N, O, T & E keys at same time at the MAIN MENU to bring up this symbol again.]"
        };
        Dialogue.NewMessage(memo1, After, 0.03f);
        
    }

    public static void ToVaultInside()
    {
        BackgroundManager.MoveTo("vaultInside");
    }
    public static void ToPipes1()
    {
        BackgroundManager.MoveTo("pipes1");
    }
    public static void ToPipes2()
    {
        BackgroundManager.MoveTo("pipes2");
    }
    public static void ToPipes3()
    {
        BackgroundManager.MoveTo("pipes3");
    }
    /// <summary>
    /// Cuts to the greenhouse instantly and starts the ending music and nature sounds. The
    /// greenhouse volume fades in, and a small splash is scheduled 6.6 seconds later.
    /// </summary>
    public static void ToGreenhouse()
    {
        BackgroundManager.MoveToInstant("greenhouse");
        AudioManager.Play("endingMusic");
        AudioManager.Play("nature");
        AudioManager.FadeIn("GreenhouseVolume",0f,0.1f);
        AudioManager.PlayDelayed("tinySplash",6.6f);
    }
    /// <summary>
    /// Snapshot of the three soft-saved flags, in the same order SoftLoad reads them back.
    /// </summary>
    public static void SoftSave()
    {
        instance.saves[0] = instance.seenMayorWithWater;
        instance.saves[1] = instance.seenPuzzle;
        instance.saves[2] = instance.solvedPuzzle;
    }
    /// <summary>
    /// Overwrites the current flags with the last snapshot, or with false if SoftSave has never
    /// run.
    /// </summary>
    public static void SoftLoad()
    {
        instance.seenMayorWithWater = instance.saves[0];
        instance.seenPuzzle = instance.saves[1];
        instance.solvedPuzzle = instance.saves[2];
    }
}
