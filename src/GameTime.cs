using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTime : MonoBehaviour
{
    public int Day { get; private set; } //0 for title, 1-3 for actual game

    int hour = 6; //gives current time
    int minute;
    [SerializeField] int minutesPerFatigue = 5; //determines how often you gain fatigue
    float timer = 1; //every second elapses a minute in the game

    bool timeFrozen = true; //to track whether time is paused
    int movementTimer = 120; //number here dictates how long each 'tick' of movement is
    [SerializeField] Text timeText; //the display

    bool twentyFourHour = true; //how to display time in digits

    Dictionary<int, Action> gameEvents = new(); //actions to be invoked on certain days at certain times
    Dictionary<int, Action> gameEventsDayOne = new();
    Dictionary<int, Action> gameEventsDayTwo = new();
    Dictionary<int, Action> gameEventsDayThree = new();
    Dictionary<int, Action> gameEventsDayFour = new();

    bool timeStoppedPermanent = true; //to prevent issues with scheduled events when in between beats etc.
    void Awake() //singleton
    {
        instance = this;
    }
    [SerializeField] static GameTime instance;
    [SerializeField] List<Customer> customers;
    [SerializeField] PlayerMovement playerMovementScript;

    public static void Initialise(Action meeting, Action theOmen, Action theMob) //sets the day and events
    {
        // Day stays 0 while registering, so day-3 and day-4 events go into their day piles instead
        // of the current pile.
        instance.Day = 0;

        foreach (Customer customer in instance.customers) //so panic can be registered before the event checkers start
        {
            customer.RegisterEvents();
        }

        Mayor.RegisterEvents();

        RegisterEvent(3, 22, 2, meeting);
        
        RegisterEvent(4, 19, 30, theOmen); 
        RegisterEvent(4, 20, 0, theMob);

        // Day is set to 1 only after registration, so LoadGameEvents in BeginTime picks up the day
        // one pile.
        instance.Day = 1;
    }

    public static void BeginTime() //lets the game froth with events
    {
        instance.timeStoppedPermanent = false;
        GameUI.SetTimeUIActive(true);
        
        instance.LoadGameEvents();
        instance.SixAM(); //to provide the correct background even if the player takes a nap in the morning
        
        instance.timeFrozen = false;
        instance.timeScale = 1; //only in place for the title to scale limit the time when obscured
        
        instance.CheckEvents();
    }

    public static void StopTime()
    {
        instance.timeFrozen = true;
        instance.timeScale = 0;
        instance.timeStoppedPermanent = true;

        GameUI.SetTimeUIActive(false);
        GameUI.SetFishUIActive(false);
    }

    float timeScale;
    public static void UpdateTimeScale(float timeScale)
    {
        instance.timeScale = timeScale;
    }

    public static void PauseTime()
    {
        instance.timeFrozen = true;
    }

    public static void UnpauseTime()
    {
        instance.timeFrozen = false;
    }

    public static bool IsTimePaused() => instance.timeFrozen;


    private void Update()
    {
        // All three gates must be open for the clock to run: pause, time scale and the permanent
        // stop.
        if (!timeFrozen && timeScale != 0 && !timeStoppedPermanent)
        {
            // At timeScale 1 one real second is one game minute; at 0.5 it takes two seconds.
            timer -= Time.deltaTime * timeScale;
            if (timer <= 0)
            {
                timer = 1;
                Elapse();
            }
        }
    }

    private void Elapse() //the core function which drives the pace of gameplay
    {
        minute++;
        // Hour changes are handled only on the rollover into a new hour, so each switch case fires
        // once per day.
        if (minute == 60)
        {
            minute = 0;
            hour++;
            switch (hour)
            {
                case 5:
                    FiveAM();
                    break;
                case 6:
                    SixAM();
                    break;
                case 18:
                    SixPM();
                    break;
                case 22:
                    Difficulty.Check();
                    break;
                // Wraps at 24 so hours stay 0-23, and Day is advanced before Midnight loads the
                // new day's events.
                case 24:
                    hour = 0;
                    Day++;
                    Midnight();
                    break;
            }
        }

        UpdateTimeText();
        CheckSleep();
        CheckEvents();

        // Runs after CheckSleep, so a sleep started this minute can trigger the dream in the same
        // tick.
        if (0 <= hour && hour <= 3)
        {
            CheckDream(); //dreams should only trigger 00:00-04:00
        }

    }

    private bool ensuredDeath; //to allow the player ignoring the time transition
    public static void EnsureDeath() => instance.ensuredDeath = true;
    private void FiveAM()
    {
        if (ensuredDeath)
        {
            ensuredDeath = false; //to encourage sleeping between 5am and 6am if a pre-Day-4-dream has been missed
            if (!Difficulty.GetIsInvincible())
            {
                BackgroundManager.EditOverlay("solvedBox", false); //so the day 4 tutorial speech box doesn't interrupt the player death cutscene
                Sleep.AwakeDeathStatic();
            }
        }
    }

    private void SixAM()
    {

        Difficulty.ResetEnemyPosition(); //because in encounters the time will likely pass beyond mid-night

        Player.SoftSaveStatic(); //save at new day

        Fishing.FillOceanStatic(Day); //reset fish pond each morning before the player gets the chance to fish
        Fishing.SetFlashlightVisible(false); //so not blinding the player randomly whilst fishing
        BackgroundManager.SwapSpritesStatic(true); //day mode

        AudioManager.FadeOut("CricketsVolume", 0.2f);

        foreach (Customer customer in customers)
        {
            customer.RenewGreeting(); //reset static dialogue on each passing day
        }
            
        if(Day == 3)
        {
            playerMovementScript.ResetDream4Position(); //bring dreamworld character back to the truck on the third day
        }
        if(Day == 4) //dream 4 lasts 9-10 hours, untouched player can beat this extremely easily.
        {
            Difficulty.DayFourImmunity(); //so that the player can 'recover' from previous immense limit increases
        }

        
    }
    private void SixPM()
    {
        BackgroundManager.SwapSpritesStatic(false); //evening mode
        Fishing.SetFlashlightVisible(true); //can now blind the Player

        AudioManager.FadeIn("CricketsVolume", 0f, 0.2f);
    }

    private void CheckSleep()
    {
        if (Sleep.GetIsSleeping())
        {
            // Counts minutes asleep; the next allowance for movement comes after a random 100-129
            // minutes.
            movementTimer--;
            if (movementTimer == 0)
            {
                movementTimer = UnityEngine.Random.Range(100, 130);
                Difficulty.AllowMovement();
            }
        }
        else
        {
            // Tires on each minute that is a multiple of minutesPerFatigue; a value of 0 would
            // throw a divide-by-zero error.
            if (minute % minutesPerFatigue == 0)
            {
                Player.Tire(1);
            }
        }
    }
    private void Midnight()
    {
        
        // Day has already been advanced here, so Day - 1 is the day that just ended.
        if (Day != 0 && gameEvents.Count > 0) //abnormal as all the events for today should have been invoked already, unless an event has been mistimed
        {
            UnityEngine.Debug.LogWarning($"{gameEvents.Count} event(s) were missed on day {Day - 1}");
            foreach (KeyValuePair<int, Action> pair in gameEvents)
            {
                UnityEngine.Debug.LogWarning("Event missed with time code: " + pair.Key.ToString());
            }
        }
        else
        {
            UnityEngine.Debug.Log($"<color=green>All events on day {Day - 1} were successfully invoked.</color>");
        }
        // Day 0 or days above 4 match no case in LoadGameEvents, so the previous day's leftover
        // events stay loaded.
        instance.LoadGameEvents();
    }

    private void CheckDream()
    {
        if (Sleep.GetIsSleeping() && !Player.GetHadDreamForDay(Day))
        {
            Player.SetHadDreamForDay(Day, true);
            Sleep.StartDreamStatic();
        }
    }

    private void CheckEvents() //invokes events
    {
        // Time codes are minutes since day 0 00:00, so day 4 at 19:30 is 4*1440 + 19*60 + 30 =
        // 6930; a given time code is unique across the whole run.
        int currentTimeCode = Day * 1440 + hour * 60 + minute; //works very well when not a lot of events

        foreach (KeyValuePair<int, Action> pair in gameEvents)
        {
            if (pair.Key == currentTimeCode)
            {
                pair.Value.Invoke();
            } 
        }

        // The fired entry is removed so Midnight can count anything still left as missed; removing
        // after the loop avoids changing the dictionary while it is being enumerated.
        gameEvents.Remove(currentTimeCode);
    }

    public static void RegisterEvent(int day, int hour, int minute, Action action) //adds to dictionary in the 'today' or 'future' pile
    {
        // Uses the same encoding as CheckEvents, so an event registered for hour 24 or later lands
        // on the next day's code and never matches while its own day is loaded.
        int eventTimeCode = day * 1440 + hour * 60 + minute;
        int currentTimeCode = instance.Day * 1440 + instance.hour * 60 + instance.minute;
        if (eventTimeCode < currentTimeCode) //event registration missed its deadline!
        {
            UnityEngine.Debug.LogWarning("this event registration (timeCode: " + eventTimeCode.ToString() + ") has missed its deadline (current time: " + currentTimeCode.ToString() + ")");
        }
        // Future days go to their own pile and are copied in by LoadGameEvents; a day outside 1-4
        // matches no case and is dropped without warning.
        if (day > instance.Day) //add to the pile for that day UNLESS that day is today
        {
            switch (day)
            {
                case 1:
                    instance.gameEventsDayOne.Add(eventTimeCode, action);
                    break;
                case 2:
                    instance.gameEventsDayTwo.Add(eventTimeCode, action);
                    break;
                case 3:
                    instance.gameEventsDayThree.Add(eventTimeCode, action);
                    break;
                case 4:
                    instance.gameEventsDayFour.Add(eventTimeCode , action);
                    break;
            }
        }
        else //event must occur within the current day
        {
            UnityEngine.Debug.LogWarning("an event was registered on the same day it needed to be fired");
            // Dictionary.Add throws if the same time code is registered twice, in this pile or in
            // a day pile.
            instance.gameEvents.Add(eventTimeCode, action);
        }
        
    }

    private void LoadGameEvents() //by default event checker instance is populated with day one events before day one
    {
        switch (Day) 
        {
            case 1:
                // Copies are taken so that removing fired events leaves the day pile intact, which
                // lets RetryDay reload the same day's events.
                gameEvents = new Dictionary<int, Action>(gameEventsDayOne);
                break;
            case 2:
                gameEvents = new Dictionary<int, Action>(gameEventsDayTwo);
                break;
            case 3:
                gameEvents = new Dictionary<int, Action>(gameEventsDayThree);
                break;
            case 4:
                gameEvents = new Dictionary<int, Action>(gameEventsDayFour);
                break;
        }
    }

    private void UpdateTimeText()
    {
        if (!GameUI.GetTimeUIActive())
        {
            UnityEngine.Debug.LogWarning("Trying to change time when time UI is not active");
        }
        if (twentyFourHour)
        {
            timeText.text = String.Format("{0,2:D2}:{1,2:D2}", hour, minute);
        }
        else
        {
            // Converts 0 and 12 to 12, so 00:05 reads 12:05 am and 12:30 reads 12:30 pm.
            int displayHour = hour % 12;
            if (displayHour == 0) displayHour = 12;
            string period = (hour > 11) ? "pm" : "am";
            timeText.text = String.Format("{0}:{1,2:D2} {2}", displayHour, minute, period);
        }
    }


    public void ChangeTimeDisplayStyle()
    {
        twentyFourHour = !twentyFourHour;
        UpdateTimeText();
    }

    public static int GetDay() => instance.Day;
    public static int GetHour() => instance.hour;

    public override string ToString()
    {
        return String.Format("GE: {0}   GE1: {1}   GE2: {2}   GE3: {3}   GE4: {4} ", 
            gameEvents.Count, gameEventsDayOne.Count, gameEventsDayTwo.Count, gameEventsDayThree.Count, gameEventsDayFour.Count);
    }

    public static void RetryDayStatic(int day) => instance.RetryDay(day);
    public void RetryDay(int day)
    {
        AudioManager.SetFloat("AmbienceVolume", 0f);
        AudioManager.SetFloat("AmbienceLowPass", 22000f);
        AudioManager.Play("beachAmbience");
        AudioManager.SetFloat("CricketsVolume", -80f);
        AudioManager.Play("crickets");
        
        // Day 4 is skipped because day + 1 would index past the four dream flags.
        if (day != 4) //very important to save these from being modified by the loaded game state
        {
            Player.SetHadDreamForDay(day + 1, false); //revert to last dream event
        }
        // The clock is reset to 06:00 before BeginTime, so its SixAM call saves and refills the
        // pond for the retried day.
        Day = day;
        hour = 6;
        minute = 0;
        timeStoppedPermanent = false;
        // The queue and the door are reset before BeginTime, so the 06:00 event it fires stays.
        Register.Reset();
        Door.Reset();
        BeginTime();
        
        UpdateTimeText();
        if (day != 1)
        {
            GameUI.SetFishUIActive(true);
        }
        BackgroundManager.SwapSpritesStatic(true);

        Difficulty.ResetDifficulty();
        ensuredDeath = false;
        Sleep.WakeUpStatic();
        Sleep.SetIsDead(false);

        UpdateTimeText();
        CheckEvents();
    }



}
