/*
 * Scripts the mayor's visits, which arrive as door knocks rather than as register customers.
 * RegisterEvents pairs each knock on days 1, 2 and 4 with a later MayorLeavesDoor event. Each
 * knock handler raises a custom click blocker, waits one second through a coroutine, then shows
 * the mayor overlay and opens a dialogue whose completion callback removes it. Day 4 chains a
 * second dialogue with horror music from the first one's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mayor : MonoBehaviour
{
    static Mayor instance;
    private void Awake ()
    {
        instance = this;
    }
    /// <summary>
    /// readonly stops the field from being reassigned, but its elements can still change; these
    /// lines carry no "&lt;&gt; " prefix, so Dialogue leaves them untouched.
    /// </summary>
    public static readonly string[] INTERRUPT_MESSAGE = new string[]{
        "#f We're interrupted when a familiar figure approaches.",
        "#m 'Now, now, Ford, let's not get too hasty with negotiation here.'",
        "'If I were to offer a discount on a whim, that would seem quite unfair to the other customers, wouldn't it?'",
        "'If all pay the fisherman his price, that is a just system. Don't you agree?'",
        "#f Ford seems to silently agree.",
        "#m 'And you, my dear fisherman - as always I'll be coming 'round at 9pm, yes I will, don't forget! See you then!'",
        "#x [Do not miss the mayor's visits.]"
    };
    public static void RegisterEvents()
    {
        // instance is read inside the lambda when the event fires, so Awake must have run by then.
        GameTime.RegisterEvent(1, 21, 1, () => {
            Door.SomeoneKnocks(instance.KnockDay1);
        });
        GameTime.RegisterEvent(1, 22, 0, () => {
            Door.MayorLeavesDoor();
        });
        GameTime.RegisterEvent(2, 21, 1, () => {
            Door.SomeoneKnocks(instance.KnockDay2);
        });
        GameTime.RegisterEvent(2, 22, 0, () => {
            Door.MayorLeavesDoor();
        });
        GameTime.RegisterEvent(4, 6, 0, () => {
            Door.SomeoneKnocks(instance.KnockDay4);
        });
        GameTime.RegisterEvent(4, 6, 50, () => {
            Door.MayorLeavesDoor();
        });
    }
    void Delay(System.Action action, float time)
    {
        // Runs on this component, so the delay completes only while the Mayor object stays active;
        // WaitForSeconds uses scaled time.
        StartCoroutine(DelayRunner(action, time));
    }
    /// <summary>
    /// Static and stateless: the captured action is invoked once after the wait.
    /// </summary>
    static IEnumerator DelayRunner(System.Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action.Invoke();
    }
    void KnockDay1()
    {
        // Blocks clicks during the one-second pause; it is lowered just before the dialogue, which
        // raises its own blocker.
        CustomClickBlocker.SetActive(true);
        Delay(Part2, 1f);
        void Part2()
        {
            BackgroundManager.EditOverlay("mayor", true);
            CustomClickBlocker.SetActive(false);
            // EndOverlay is the effect Dialogue invokes after the last line, so the overlay stays
            // up for the whole conversation.
            Dialogue.NewMessage(new string[]{
                "#m 'There he is. Fisherman of the year!'",
                "#f 'Sure. Here.' I hand over the payment.",
                "#m 'And this is 99%?'",
                "#f 'Yep.'",
                "#m 'Wonderful. Oh, also - I brought you some more herring!' He passes me a vacuumed plastic bag of fish.",
                "#f 'I'll put it in my fridge for later.' Herring is only fish I'm not allergic to.",
                "#m 'Not even a thank you?'",
                "#f '...'",
                "#m 'C'mon. It's my job as mayor to look out for everyone in Pleonexia, yes it is.'",
                "#f 'You should be getting on your way.'",
                "#m 'Before I go - we've got a visitor coming tomorrow! How rare for our quiet town. Could you recommend your amazing fish to her?'",
                "#f 'Do I even have a choice?'",
                "#m 'Haha, glad we're on the same page. Goodnight.'"
            }, EndOverlay);
        }
        void EndOverlay()
        {
            BackgroundManager.EditOverlay("mayor", false);
        }
        // The local functions above are only declarations, so the herring is granted at the knock
        // itself, before the delay and the dialogue.
        Player.ObtainHerring();
    }
    void KnockDay2()
    {
        // Same sequence as KnockDay1, without the herring.
        CustomClickBlocker.SetActive(true);
        Delay(Part2, 1f);
        void Part2()
        {
            BackgroundManager.EditOverlay("mayor", true);
            CustomClickBlocker.SetActive(false);
            Dialogue.NewMessage(new string[]{
                "#f 'Here you go.' I hand over the payment.",
                "#m 'Thank you very much.'",
                "#f 'Why do you have to be so...' I struggle to find the word. '... light-hearted? About all of this?'",
                "#m 'Don't tell me you're upset about the money.'",
                "#f 'You know exactly what it's about.'",
                "#m 'Why don't you bring it up with me tomorrow?'",
                "#f 'Let me guess. You won't be here.'",
                "#m 'Indeed! I'm spending the day golfing and talking business with someone important, yes I am.'",
                "'I'll be back by the following morning. I'll collect my split from the previous day then, so don't go taking tomorrow off!'",
                "#f 'I wouldn't dream of it.'"
            }, EndOverlay);
        }
        void EndOverlay()
        {
            BackgroundManager.EditOverlay("mayor", false);
        }
    }
    void KnockDay4()
    {
        CustomClickBlocker.SetActive(true);
        Delay(Part2, 1f);
        void Part2()
        {
            BackgroundManager.EditOverlay("mayor", true);
            CustomClickBlocker.SetActive(false);
            Dialogue.NewMessage(new string[]{
                "#m 'Good morning! I'm sure you're elated to have me back.'",
                "#f 'Funny you should say that. I've been waiting eagerly for this conversation.'",
                "#m 'Oh?'",
                "#f 'Before, though, I want to ask - why is our town called Pleonexia?'",
                "#m 'Our town name was given to us centuries ago, yes it was. I'm very fond of it.'",
                "'It's Greek derivates mean \"more\" and \"to have\", so it clearly represents prosperity.'",
                "#f 'Interesting. Anyways. Here's your split for yesterday.'",
                "#m 'Superb. I'll be back this afternoon for today's, yes I will!'",
                "#f 'Um. You sure? Count how much I just gave you.'",
                "#m He counts it. 'I... don't see what you're getting at.'",
                "#f 'I reached my goal? One million dollars?'"
            }, After);
        }
        // Passed as the first dialogue's completion callback; Dialogue clears its state before
        // invoking it, so this second NewMessage starts cleanly and pauses time again after the
        // first one unpaused it.
        void After()
        {
            AudioManager.PlayOneShot("horrorMusic", 3f);
            AudioManager.FadeIn("HorrorMusicVolume", 0.0f, 0.2f);
            // The opening untagged lines keep the fisherman color left by the last "#f " line of
            // the previous dialogue.
            Dialogue.NewMessage(new string[]{
                "He starts smiling.",
                "'Wha- I've been counting. Seriously. No. No, no. I've been... fucking counting! Every dollar! Check it yourself!'",
                "#m '... pft. Pff- haha,'",
                "'I... simply must have mispoke! What I meant to say was *two* million. Very sorry.'",
                "#f 'You... bastard. They have scales under their skin, did you know that?'",
                "#m 'You didn't?'",
                "#f 'How long are you gonna keep me like this? Huh? You gonna do the same shit to everyone that finds how much you're pocketing?'",
                "He leans in.",
                "#m 'I'll do this as long as I like. And you're gonna keep your mouth shut, because if you don't, you'll never see him again.'",
                "#f 'You're a monster.'",
                "#m 'And you're my prey. Good day, fisherman.'"
            }, EndOverlay);
        }
        // Undoes the overlay and the music that After started.
        void EndOverlay()
        {
            BackgroundManager.EditOverlay("mayor", false);
            AudioManager.Stop("horrorMusic");
            AudioManager.FadeOut("HorrorMusicVolume", 0.2f);
        }
    }
}
