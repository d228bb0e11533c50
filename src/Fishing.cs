/*
 * Runs the fishing minigame. It keeps a list of splotches parented under the ocean, tops it up
 * with fish each day and advances every splotch when NextFrame is called. A splotch calls
 * CaughtItem when hooked and LetGoItem when released. CaughtItem starts a coroutine that fills an
 * indicator bar until the splotch is revealed or escapes. Reeling state lives in isReeling and
 * reelCount, which LetGoItem, Abort and the coroutine all read or clear. A reveal destroys the
 * splotch, shows an overlay, and then either adds a fish or respawns a non-fish splotch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fishing : MonoBehaviour
{
    [SerializeField]
    private Splotch splotchPrefab;

    [SerializeField]
    private GameObject ocean;

    [SerializeField]
    private float reelInterval = 0.2f;

    [SerializeField]
    private int reelIncrement = 2;

    [SerializeField]
    private int reelBaseline = 20;

    [SerializeField]
    private float fishingAccelerationSpeed = 4f;

    private List<Splotch> splotches = new List<Splotch>();

    /// <summary>
    /// Set in Awake; all the static entry points route through it.
    /// </summary>
    private static Fishing instance;

    private float timer;

    private bool isReeling = false;
    private int reelCount; //numbers each reel, so a let-go reel's coroutine knows a newer one took over

    [SerializeField]
    private GameObject indicator;

    [SerializeField]
    private GameObject flashlight;

    private bool hadTutorial = false;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        timer = reelInterval;
        // An x scale of 0 hides the progress bar; it grows towards 1 as reeling nears its target.
        indicator.transform.localScale = new Vector3(0, 1, 1);
        // The two starting splotches are not fish; FillOcean counts them when it tops up the list.
        Spawn();
        Spawn();
    }

    private void Spawn(bool isFish = false)
    {
        Splotch splotch = Instantiate(splotchPrefab);
        splotch.SetIsFish(isFish);

        splotch.SetCaughtAction(CaughtItem);
        splotch.SetLetGoAction(LetGoItem);

        splotch.transform.SetParent(ocean.transform);
        splotch.InitialisePositionAndDepth();
        splotches.Add(splotch);
    }

    public static void SetFlashlightVisible(bool isVisible)
    {
        instance.flashlight.SetActive(isVisible);
    }

    public static void FillOceanStatic(int day)
    {
        instance.FillOcean(day);
    }

    private bool isFishing = false;

    /// <summary>
    /// Days 1 to 4 give 4, 3, 4 and 5 fish; any other day gives 0. The loop counts all splotches,
    /// so fish already present or caught shrink how many get added, and the two base splotches are
    /// why 2 is added.
    /// </summary>
    private void FillOcean(int day)
    {
        int totalSplotches = 0;

        switch (day)
        {
            case 1:
                totalSplotches = 4;
                break;
            case 2:
                totalSplotches = 3;
                break;
            case 3:
                totalSplotches = 4;
                break;
            case 4:
                totalSplotches = 5;
                break;
        }

        // Example: on day 2 with only the two base splotches, three fish are spawned to reach
        // five; a later call adds none while five remain.
        while (splotches.Count < totalSplotches + 2)
        {
            Spawn(true);
        }
    }

    public static void NextFrame()
    {
        foreach(Splotch splotch in instance.splotches)
        {
            splotch.NextFrame();
        }
    }

    /// <summary>
    /// Speeds game time while fishing and unlocks sleeping. The first session also shows the
    /// tutorial.
    /// </summary>
    public void StartFishing()
    {
        isFishing = true;
        GameTime.UpdateTimeScale(fishingAccelerationSpeed);
        Sleep.AllowSleep();

        if(!hadTutorial)
        {
            hadTutorial = true;
            TutorialMessage();
        }
    }

    public static void StopFishingStatic()
    {
        instance.StopFishing();
    }

    public void StopFishing()
    {
        isFishing = false;
        GameTime.UpdateTimeScale(1f);
    }

    private void Update()
    {
        if(isFishing)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                TutorialMessage();
            }
        }
    }

    private void LetGoItem(Splotch splotch)
    {
        // Only a live reel is cancelled; releasing a splotch at any other time does nothing here.
        if(isReeling)
        {
            isReeling = false;
            splotch.SetIsFrozen(false);
            AudioManager.Stop("fishingReel");
            GameCursor.SetIsCursorFrozen(false);
            Dialogue.NewMessage(new string[] { "#f I let go too soon and lost what I had hooked..." });
        }
    }

    private void TutorialMessage()
    {
        Dialogue.NewMessage(new string[] {"#x [To catch fish, wait until the splotches beneath the surface become their darkest. Click and hold on one to reel it in. It might be a fish. It might not.]",
                                          "[Remember: the more tired you are, the harder it will be to fish. Taking a short nap might not cut it.]",
                                          "[You can press T when fishing to read this tutorial again. Spend your time wisely.]" });
    }

    private void CaughtItem(Splotch splotch)
    {
        AudioManager.Play("fishingReel");
        splotch.SetIsFrozen(true);
        GameCursor.SetIsCursorFrozen(true);

        int reel = 0;
        // Fatigue raises the target, while the escape point is drawn from baseline to baseline+99.
        // At fatigue 100 the target is above every possible escape point, so the catch always
        // escapes.
        int reelTarget = reelBaseline + Player.GetFatigue();
        int numberOfEscape = Random.Range(reelBaseline, reelBaseline + 100);

        isReeling = true;
        int reelNumber = ++reelCount;

        IEnumerator ReelSplotch()
        {
            while (isReeling)
            {
                // Example with the defaults: fatigue 30 gives a target of 50. An escape point of
                // 40 is reached on the 20th step and the catch is lost, while an escape point of
                // 60 lets the 25th step reveal it.
                reel += reelIncrement;
                // Escape is tested before the target, so an escape point equal to the target still
                // loses the catch.
                if (reel >= numberOfEscape)
                {
                    isReeling = false;
                    SplotchEscapes(splotch);
                    break;
                }
                else
                {
                    if (reel >= reelTarget)
                    {
                        reel = reelTarget;
                        isReeling = false;
                        RevealSplotch(splotch, reelTarget);
                        break;
                    }
                    else
                    {
                        indicator.transform.localScale = new Vector3(reel / (float)reelTarget, 1, 1);
                    }
                }

                yield return new WaitForSeconds(reelInterval);
                if (reelNumber != reelCount) yield break;
            }

            // Reached after a break, or after LetGoItem or Abort cleared isReeling; a superseded
            // coroutine exits earlier and leaves the bar to the newer reel.
            indicator.transform.localScale = new Vector3(0, 1, 1);

            if(!isReeling)
            {
                splotch.SetIsFrozen(false);
                AudioManager.Stop("fishingReel");
                GameCursor.SetIsCursorFrozen(false);
            }
        }

        StartCoroutine(ReelSplotch());
    }

    public static void Abort()
    {
        // Only clears the flag; the running coroutine sees it on its next step, then unfreezes the
        // splotch and cursor and stops the reel sound.
        instance.isReeling = false;
    }

    private void SplotchEscapes(Splotch splotch)
    {
        AudioManager.Stop("fishingReel");
        GameCursor.SetIsCursorFrozen(false);
        AudioManager.Play("weakSplash");
        splotch.SetIsFrozen(false);

        void CheckFatigue()
        {
            if(Player.GetFatigue() == 100)
            {
                Dialogue.NewMessage(new string[] { "#f Man, reeling is taking a while. I don't think I'll catch anything until I get some rest." });
            }
        }

        // The fatigue hint is passed to the dialogue as its callback rather than shown at once.
        Dialogue.NewMessage(new string[] { "#f Damn, whatever I caught just escaped while I was reeling!" }, CheckFatigue);
    }

    private void RevealSplotch(Splotch splotch, int reelTarget)
    {
        GameTime.PauseTime();
        AudioManager.Stop("fishingReel");
        indicator.transform.localScale = new Vector3(0, 1, 1);
        GameCursor.SetIsCursorFrozen(false);

        // Removed from the list before Destroy so NextFrame no longer iterates over it.
        splotches.Remove(splotch);
        Destroy(splotch.gameObject);
        AudioManager.Play("strongSplash");

        BackgroundManager.EditOverlay("reveal", true, 0);
        // The overlay and click blocker stay up until the result dialogue's callback removes both.
        CustomClickBlocker.SetActive(true);

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1);

            if (splotch.IsFish())
            {
                Player.AddFish(1);
                BackgroundManager.EditOverlay("reveal", true, 2);
                AudioManager.Play("fishSuccess");
                Dialogue.NewMessage(new string[] { "#f A successful catch!" }, () => { BackgroundManager.EditOverlay("reveal", false, 0); CustomClickBlocker.SetActive(false); });
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so one of the junk overlays 1,
                // 3 or 4 is picked.
                switch(Random.Range(0, 3))
                {
                    case 0:
                        BackgroundManager.EditOverlay("reveal", true, 1);
                        break;
                    case 1:
                        BackgroundManager.EditOverlay("reveal", true, 3);
                        break;
                    case 2:
                        BackgroundManager.EditOverlay("reveal", true, 4);
                        break;
                }

                AudioManager.Play("fishFailure");
                // Junk is replaced with a new non-fish splotch but a caught fish is not, so the
                // fish only come back through FillOcean.
                Dialogue.NewMessage(new string[] { "#f Ugh. Garbage." }, () => { Spawn(); BackgroundManager.EditOverlay("reveal", false, 0); CustomClickBlocker.SetActive(false); });
            }
        }

        StartCoroutine(Wait());
    }
}
