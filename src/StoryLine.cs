/*
 * Runs the story's scripted scenes: the title menu, the opening warnings, and three timed events.
 * Start registers Meeting, TheOmen and TheMob with GameTime as callbacks, shows the title
 * background with Play and Quit buttons, and starts menu music a second later. Each scene builds a
 * string array and passes it to Dialogue.NewMessage with a callback that runs when reading ends,
 * so scenes chain through these callbacks. When a scene changes backgrounds or audio partway
 * through its text, it calls Dialogue.NewActionSequence just before NewMessage. Timed steps use
 * coroutines, either through Delay or through local iterator functions such as the cut animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryLine : MonoBehaviour
{
    /// <summary>
    /// Hidden both when Play is pressed and when the vault is opened from the menu.
    /// </summary>
    [SerializeField] private GameObject titleText;

    /// <summary>
    /// Scene object whose TheFirstDream starts the game proper once the menu has faded out.
    /// </summary>
    [SerializeField] private Sleep sleep;
    [SerializeField] private GameObject enterVault;

    /// <summary>
    /// Code entry on this object is switched off as soon as Play is pressed.
    /// </summary>
    [SerializeField] private Code vaultCode;
    private void Start()
    {
        // The three scene methods are private, so GameTime, holding them as callbacks, decides
        // when each one runs.
        GameTime.Initialise(Meeting, TheOmen, TheMob);
        BackgroundManager.MoveTo("title");
        Buttons.NewButton1("Play", PressPlay);
        Buttons.NewButton2("Quit", Quit.StaticQuit);
        
        // Menu music starts one second after Start, through the same Delay helper used later in
        // EndMenu.
        Delay(() =>
        { AudioManager.Play("menuMusic"); }, 1);
    }
    /// <summary>
    /// Runs the action after the given seconds using a coroutine on this component. Unity stops
    /// coroutines when the GameObject is deactivated or destroyed, so the action would then never
    /// run.
    /// </summary>
    private void Delay(System.Action action, float time)
    {
        StartCoroutine(Delay_Coroutine(action, time));
    }
    private static IEnumerator Delay_Coroutine(System.Action action, float time)
    { 
        // WaitForSeconds counts scaled time, so a Time.timeScale of zero holds the action back
        // until time resumes.
        yield return new WaitForSeconds(time);
        action();
    }
    private void PressPlay()
    {
        // Switching off code entry keeps the menu's vault route out of a normal playthrough once
        // it has started.
        vaultCode.allowedToEnterCode = false;
        titleText.SetActive(false);
        string[] memo =
        {
            "#x [Use SPACE or LEFT CLICK on this text to continue reading.]",
            "[Warning: this game contains strong language, depictions of gore/body horror, and heavy themes such as death, self-harm, suicide and abuse.]",
            "[If you die, you may choose to restart from the last checkpoint or start from the beginning. Your progress is not saved between playthroughs.]"
        };
        // EndMenu runs only after the player has read all three warning lines.
        Dialogue.NewMessage(memo, EndMenu, 0.03f);
    }
    /// <summary>
    /// Clears the background and fades the menu music. Eight seconds later, StartDreamOne stops the
    /// music for good and begins the first dream, so the fade has time to finish before the stop.
    /// </summary>
    private void EndMenu()
    {
        BackgroundManager.NoBackground();
        AudioManager.FadeOut("MenuMusicVolume",0.2f);
        Delay(StartDreamOne, 8f);
    }
    private void StartDreamOne()
    {
        AudioManager.Stop("menuMusic");
        sleep.TheFirstDream();
    }
    /// <summary>
    /// Interrupts whatever the player is doing: it aborts fishing, stops sleep, sets the time scale
    /// to zero, resets the enemy and blocks custom clicks. ReturnToHouse, at the end of
    /// MeetingPart2, undoes the time scale and click blocker.
    /// </summary>
    private void Meeting()
    {
        AudioManager.Play("largeBell");
        AudioManager.FadeOut("AmbienceVolume", 0.05f);
        Fishing.Abort();
        Sleep.StopWhatYoureDoingStatic(true);
        GameTime.UpdateTimeScale(0f);
        Difficulty.ResetEnemyPosition();
        CustomClickBlocker.SetActive(true);
        string[] message = 
        {
            "#f ...?! ",
            "The town bell? No one rings it unless it's an emergency...",
            "<> I get out of bed and head to the centre of town, the predetermined meeting point.",
            "The townsfolk have gathered on the street. Ford addresses the small crowd with a knife in hand.",
            "<> #c 'One thing has become clear lately. We have not been getting the fish we deserve. You're all thinking it.'",
            "'Wanna know why? Someone has been taking more than they should. And today we're gonna find that greedy pig.'",
            "#f The townsfolk seem to agree. I speak up. 'I don't think that's the case -'",
            "#c 'YOU. YOU'RE FIRST'"

        };
        // The two actions match the two lines marked '<>' in the message passed next. The first
        // moves to town with an open low-pass filter, and the second shows meeting overlay frame 4
        // and fades in the horror music.
        System.Action[] actions =
        {
            () => { BackgroundManager.MoveTo("town"); AudioManager.Play("door"); AudioManager.SetFloat("AmbienceLowPass", 22000); },
            () => { BackgroundManager.EditOverlay("meeting",true,4); AudioManager.Play("horrorMusic"); AudioManager.FadeIn("HorrorMusicVolume", 0, 0.2f); }
        };
        Dialogue.NewActionSequence(actions);
        Dialogue.NewMessage(message, CutAnimation,0.03f);
    }
    /// <summary>
    /// Plays the cut as timed overlay frames 0, 6, 1, 2 and 3. The cut sound plays with frame 1 at
    /// 4.1 seconds. MeetingPart2 follows after 3.1 + 1 + 2.1 + 2.5 + 4 = 12.7 seconds.
    /// </summary>
    private void CutAnimation()
    {
        StartCoroutine(CutRoutine());

        // Local iterator started by the line above. It is not called directly, so its waits run
        // across frames.
        IEnumerator CutRoutine()
        {
            BackgroundManager.EditOverlay("meeting", true, 0);
            yield return new WaitForSeconds(3.1f);
            BackgroundManager.EditOverlay("meeting", true, 6);
            yield return new WaitForSeconds(1f);
            AudioManager.Play("cut");
            BackgroundManager.EditOverlay("meeting", true, 1);
            yield return new WaitForSeconds(2.1f);
            BackgroundManager.EditOverlay("meeting", true, 2);
            yield return new WaitForSeconds(2.5f);
            BackgroundManager.EditOverlay("meeting", true, 3);
            yield return new WaitForSeconds(4f);
            MeetingPart2();
            yield return null;
        }
    }
    /// <summary>
    /// Continues the meeting after the cut. The three actions match the three '&lt;&gt;' lines in
    /// the message below: overlay frame 5, then a swap to the customer overlay, then clearing it.
    /// </summary>
    private void MeetingPart2()
    {
        // The cut routine left frame 3 showing, so frame 4 is restored before the text resumes.
        BackgroundManager.EditOverlay("meeting", true, 4);
        System.Action[] actions =
        {
            () => { BackgroundManager.EditOverlay("meeting",true,5);},
            () => { BackgroundManager.EditOverlay("meeting",false,0); BackgroundManager.EditOverlay("customer", true,1);},
            () => { BackgroundManager.EditOverlay("customer", false, 0);}
        };
        Dialogue.NewActionSequence(actions);
        string[] message =
        {
            "'No scales... you're immune to the curse. Hahaha! That's so obvious, you're the fisherman.' He lets go of me and passes me a bandage.",
            "#f 'This is a misunderstanding, I just haven't found as many fi-'",
            "#c 'Don't you DARE. Now's not the time to lie and stick up for the little bastard. If you don't want that cut deeper, you'll shut your mouth.'",
            "'You guys want the proof? This morning I found a pile of fish bones hidden in a bush.'",
            "'Someone has been buying so many, there's none left for the rest of us, and they're trying to hide their tracks. But I'm onto them.'",
            "'Everyone line up. We all know the fisherman's curse. Whoever has had the most fish will have the toughest scales.'",
            "#f One by one without hesitation, the townsfolk allow Ford to cut into them and reveal their 'scales'. Ford even cuts himself.",
            "<> Glossy discs aligned in pattern. The newcomer's are only just visible, but everyone else's are the same consistency.",
            "They look synthetic, but their iridescence is almost... beautiful.",
            "<> #c 'Wait, hang on... no one's scales are...' Ford seems confused.",
            "'Whoever it was, you can't outsmart me forever. When I do find who's responsible...'",
            "'... I will cut off so much of their skin, their scales will show their sins to the world.'",
            "<> #f He turns and leaves. The other townsfolk do as well.",
            "I head home."
        };
        Dialogue.NewMessage(message, ReturnToHouse, 0.03f);

        void ReturnToHouse()
        {
            AudioManager.SetFloat("AmbienceVolume", 0f);
            // A low-pass of 700 matches what Travel.ToCentreFromOcean sets indoors; 22000 is the
            // value used outside.
            AudioManager.SetFloat("AmbienceLowPass", 700f);
            AudioManager.Play("door");
            Travel.ToDoorStatic();
            CustomClickBlocker.SetActive(false);
            GameTime.UpdateTimeScale(1f);
            AudioManager.Stop("horrorMusic");
            AudioManager.FadeOut("HorrorMusicVolume", 0.2f);
        }
    }
    /// <summary>
    /// A lighter event than the other two. It passes false to StopWhatYoureDoingStatic where
    /// Meeting and TheMob pass true, leaves time running, and has no follow-up callback.
    /// </summary>
    private void TheOmen()
    {
        Sleep.StopWhatYoureDoingStatic(false);
        Fishing.Abort();
        string[] memo =
        {
        "#f I hear a group people walking outside my house...",
        "I look over and catch a glimpse of the townsfolk in the dark. Some people are holding things I can't quite make out.",
        "But they're not approaching my house it seems. Their footsteps quiten as they pass by."
        };
        Dialogue.NewMessage(memo, null, 0.03f);
    }
    /// <summary>
    /// Stops time with GameTime.StopTime rather than a time-scale change. After the text, the
    /// player is taken out of bed if sleeping and sent to town.
    /// </summary>
    private void TheMob()
    {
        GameTime.StopTime();
        Sleep.StopWhatYoureDoingStatic(true);
        Fishing.Abort();
        AudioManager.Play("gunshot");
        string[] message =
        {
            "#f -!",
            "Was that... ?",
            "...I step outside..."
        };
        System.Action after = () =>
        {
            // GetOutOfBed runs only when the player is actually asleep, so an awake player simply
            // travels.
            if (Sleep.GetIsSleeping())
            {
                Sleep.GetOutOfBed();
            }
            Travel.ToTown();
        };
        Dialogue.NewMessage(message, after, 0.03f);
    }
    /// <summary>
    /// Alternative entry from the title screen. Buttons.Clear removes the Play and Quit buttons
    /// that Start created, and the menu music is stopped outright rather than faded.
    /// </summary>
    public void OpenVault()
    {
        titleText.SetActive(false);
        AudioManager.Stop("menuMusic");
        Buttons.Clear();
        AudioManager.Play("vaultOpen");
        enterVault.SetActive(true);
        string[] memo = {"#o 'This is Officer West. The vault has been opened. Entering now. Over.'"};
        Dialogue.NewMessage(memo, null, 0.03f);
    }
}
