/*
 * Tests LiveEvents, which turns server JSON into a current event kept in PlayerPrefs under
 * EVENT_CURRENT (definition) and EVENT_STATE (progress). Restart simulates a relaunch: PlayerPrefs
 * are kept, the engine is reset, the game starts again and OnLiveEventUpdated is recorded into
 * m_updates. Event builds the JSON with dates relative to now, and tests vary it with string
 * Replace. The facts cover saving and restoring, ending after the end date, dialog prompts,
 * modifiers and trial items gated by version, quest prizes, push scheduling and saving on quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using Modifier = LiveEvents.EventDefinition.EventModifierType;

public class LiveEventsTests : GameTest
{
    readonly List<bool> m_updates = new List<bool>();

    /// <summary>
    /// Runs before every fact: one session and accepted notifications are stored before Restart, so
    /// start reads them; some tests raise STAT_SESSIONS before updating.
    /// </summary>
    public LiveEventsTests()
    {
        StringTable.SetLanguage("en");
        LocalNotifications.ClearPending();
        MasterAudio.Playing.Clear();
        PlayerPrefs.SetInt("STAT_SESSIONS", 1);
        PlayerPrefs.SetString("NOTIFICATION_STATE", "ACCEPTED");
        Restart();
    }

    LiveEvents Events
    {
        get { return Game.LiveEvents; }
    }

    UIDialog Dialog
    {
        get { return Game.UI.Dialog; }
    }

    /// <summary>
    /// The update list is cleared and the handler attached after StartGame, so only events raised
    /// by Game.LiveEvents during this launch are counted.
    /// </summary>
    void Restart()
    {
        Engine.Reset();
        StartGame();
        m_updates.Clear();
        Events.OnLiveEventUpdated += m_updates.Add;
    }

    /// <summary>
    /// Blanking both keys before the relaunch makes the next start begin with no saved event.
    /// </summary>
    void ClearSavedEvent()
    {
        PlayerPrefs.SetString("EVENT_STATE", "");
        PlayerPrefs.SetString("EVENT_CURRENT", "");
        Restart();
    }

    /// <summary>
    /// Hours from the current UTC time, in the date format the event JSON uses; negative hours give
    /// past dates.
    /// </summary>
    static long Millis(double hours)
    {
        return Utils.GetJSMillisFromDateTime(DateTime.UtcNow.AddHours(hours));
    }

    /// <summary>
    /// Default event "spring": started an hour ago, ends in 48 hours, minVersion 0. It has a quest
    /// of 20 collectRose (prizes kong cloud and 1000 cn), a normal spawner, a MULTIPLY_GAME_COINS
    /// x3 modifier and a jetpack trial. It adds one push per comma-separated entry, so "3,60" gives
    /// two timeInHoursFromEnd entries. Replace("spring","summer") changes only the id, since the
    /// title uses "Spring".
    /// </summary>
    static string Event(double endHours = 48, int minVersion = 0, string texts = "\"txtTitle\":[\"en\",\"Spring\",\"fr\",\"Printemps\"],\"txtIntro\":[\"en\",\"Welcome\"],\"txtOutro\":[\"en\",\"Last day\"],", string pushes = "3", double startHours = -1)
    {
        return "{\"id\":\"spring\",\"dateStart\":" + Millis(startHours) + ",\"dateEnd\":" + Millis(endHours) + ",\"minVersion\":" + minVersion + "," + texts +
            "\"quest\":{\"prizes\":[{\"prizeType\":\"kong\",\"id\":\"cloud\",\"amount\":1},{\"prizeType\":\"currency\",\"id\":\"cn\",\"amount\":1000}],\"collectible\":\"collectRose\",\"amount\":20}," +
            "\"collectibles\":[{\"template\":\"collectRose\",\"spawner\":\"flying\",\"distibution\":\"normal\"}],\"modifiers\":[{\"modifierType\":\"MULTIPLY_GAME_COINS\",\"param\":3}]," +
            "\"trialItems\":[{\"id\":\"jetpack\",\"setDefault\":true,\"bonusCoins\":50}],\"eventPushNotifications\":[" + string.Join(",", pushes.Split(',').Select(h => "{\"timeInHoursFromEnd\":" + h + "}")) + "]}";
    }

    [Fact]
    public void ServerUpdateSavesAFirstEventAndKeepsProgressOnALaterOne()
    {
        // A first update returns true, saves both keys, schedules one push, puts collectRose on
        // the normal spawner and raises one update with false.
        Assert.True(Events.ServerUpdate(Event()));
        Assert.Contains("\"id\":\"spring\"", PlayerPrefs.GetString("EVENT_CURRENT"));
        Assert.Contains("\"collectiblesCollected\":0", PlayerPrefs.GetString("EVENT_STATE"));
        Assert.Single(LocalNotifications.Pending);
        LevelPlaceholderCollectible spawner = Assert.Single(Game.Level.GetSpawnerNormal().Collectibles);
        Assert.True(spawner.IsLiveEventCollectable);
        Assert.Same(Resources.Load<CollectibleTemplate>("LiveEvents/Collectible/collectRose"), spawner.Collectible);
        Assert.Equal(new[] { false }, m_updates);

        // Same id: progress 2 is kept while the new definition replaces the old, and the rare
        // spawner empties the normal one. A new id resets progress; invalid JSON leaves the saved
        // event untouched.
        Events.AddSeasonalCollectible(2);
        Events.ServerUpdate(Event(minVersion: 400).Replace("normal", "rare"));
        Assert.Equal(2, Events.GetNumCollectiblesGot());
        Assert.Contains("\"minVersion\":400", PlayerPrefs.GetString("EVENT_CURRENT"));
        Assert.Empty(Game.Level.GetSpawnerNormal().Collectibles);

        Events.ServerUpdate(Event().Replace("spring", "summer"));
        Assert.Equal(0, Events.GetNumCollectiblesGot());
        Assert.Contains("\"id\":\"summer\"", PlayerPrefs.GetString("EVENT_STATE"));

        string saved = PlayerPrefs.GetString("EVENT_CURRENT");
        Events.ServerUpdate("not json");
        Assert.Equal(saved, PlayerPrefs.GetString("EVENT_CURRENT"));
    }

    [Fact]
    public void StartLoadsTheSavedEventInsideItsDatesAndDropsItOutside()
    {
        // A relaunch inside the dates restores progress 4 and the spawner; PostInit raises the
        // update with true.
        Events.ServerUpdate(Event());
        Events.AddSeasonalCollectible(4);
        Restart();
        Assert.Equal(4, Events.GetNumCollectiblesGot());
        Assert.True(Events.IsCurrentEventActive());
        Assert.Single(Game.Level.GetSpawnerNormal().Collectibles);
        Events.PostInit();
        Assert.Equal(new[] { true }, m_updates);

        // A relaunch after the end date reports no progress and no active event, yet both keys
        // still hold the ended event.
        Events.ServerUpdate(Event(endHours: -0.5));
        Restart();
        Assert.Equal(0, Events.GetNumCollectiblesGot());
        Assert.False(Events.IsCurrentEventActive());
        Assert.Contains("spring", PlayerPrefs.GetString("EVENT_CURRENT"));
        Assert.Contains("spring", PlayerPrefs.GetString("EVENT_STATE"));
    }

    [Fact]
    public void AnEventSetUpAtStartOrSinceEndsAfterItsEndDateAndAFutureOneSpawnsNothing()
    {
        // Runs once with a relaunch between updates and once within one session; in both, a single
        // frame after the past end date clears both keys, spawner and pushes and raises one false
        // update.
        foreach (bool restart in new[] { true, false })
        {
            ClearSavedEvent();
            Events.ServerUpdate(Event());
            if (restart) Restart();
            Events.ServerUpdate(Event(endHours: -0.5));
            m_updates.Clear();
            Engine.Frame();

            Assert.Equal("", PlayerPrefs.GetString("EVENT_CURRENT"));
            Assert.Equal("", PlayerPrefs.GetString("EVENT_STATE"));
            Assert.Empty(Game.Level.GetSpawnerNormal().Collectibles);
            Assert.Empty(LocalNotifications.Pending);
            Assert.Equal(new[] { false }, m_updates);
        }

        // An event whose start is two hours away spawns nothing.
        Events.ServerUpdate(Event(startHours: 2));
        Assert.Empty(Game.Level.GetSpawnerNormal().Collectibles);
    }

    [Fact]
    public void PromptsWaitForThreeSessionsAndAskForAnUpdateOnce()
    {
        // The first call, forced, shows no dialog; after a relaunch the update prompt appears, YES
        // opens the store URL, and a later call shows nothing.
        Events.ServerUpdate(Event(minVersion: 400));
        Assert.False(Events.TriggerEventPrompts(true));
        Assert.False(Dialog.IsShowing());

        Restart();
        Events.TriggerEventPrompts(false);
        Assert.Equal(new[] { "Events", "Update the game to join this event." }, new[] { Dialog.Title, Dialog.Body });
        Assert.Equal(new[] { "Update", "Back" }, Dialog.Buttons.Values);
        Assert.Same(UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyFriendly), Dialog.Sprite);
        Assert.StartsWith("OpenURL itms-apps://", Capture(() => Dialog.OnPressed(UIDialog.ButtonPressed.YES)));
        Events.TriggerEventPrompts(false);
        Assert.False(Dialog.IsShowing());
    }

    [Fact]
    public void PromptsShowTheIntroThenTheOutro()
    {
        // Text is resolved when the prompt is triggered: the French title is kept after switching
        // back, and the intro, which has no French text, uses English.
        PlayerPrefs.SetInt("STAT_SESSIONS", 3);
        Events.ServerUpdate(Event(endHours: 10));
        StringTable.SetLanguage("fr");
        Assert.True(Events.TriggerEventPrompts(false));
        StringTable.SetLanguage("en");
        Assert.Equal(new[] { "Printemps", "Welcome", "OK" }, new[] { Dialog.Title, Dialog.Body, Dialog.Buttons[UIDialog.ButtonPressed.OK] });
        Assert.NotNull(GameObject.Find(ParticleDefines.NEW_EVENT_CONFETTI));
        Assert.Equal(new[] { SoundDefines.CARNIVAL_CONFETTI, SoundDefines.SEASONAL_FANFARE }, MasterAudio.Playing.Select(s => s.SoundName));

        // OK raises two false updates; with the end 10 hours away the next call shows the outro,
        // and after that no prompt is left.
        Dialog.OnPressed(UIDialog.ButtonPressed.OK);
        Assert.Equal(new[] { false, false }, m_updates);
        Assert.True(Events.TriggerEventPrompts(false));
        Assert.Equal("Last day", Dialog.Body);
        Assert.Same(UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyProud), Dialog.Sprite);
        Dialog.OnPressed(UIDialog.ButtonPressed.OK);
        Assert.False(Events.TriggerEventPrompts(false));
    }

    [Fact]
    public void PromptsWithoutAnEventSayOfflineOrNone()
    {
        // With no event, the offline and reachable cases show different texts and sprites.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(Events.TriggerEventPrompts(true));
        Assert.Equal("Connect to the internet to see the events.", Dialog.Body);
        Assert.Same(UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyHurt), Dialog.Sprite);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Events.TriggerEventPrompts(true);
        Assert.Equal("There is no event right now.", Dialog.Body);
        Assert.Same(UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyCurious), Dialog.Sprite);
    }

    [Fact]
    public void ModifiersAndTrialItemsNeedThreeSessionsAndTheVersion()
    {
        // An unknown modifier type next to a known one is tolerated; before the relaunch neither
        // modifiers nor trial items are active.
        Events.ServerUpdate(Event(minVersion: 250).Replace("\"modifiers\":[", "\"modifiers\":[{\"modifierType\":\"NEW_MODIFIER\",\"param\":2},"));
        Assert.False(Events.IsModifierActive(Modifier.MULTIPLY_GAME_COINS));
        Assert.False(Events.IsTrialItem("jetpack"));
        Restart();

        float param;
        // An inactive modifier outputs 1 through its out parameter, the same as GetModifierParam.
        Assert.True(Events.IsModifierActive(Modifier.MULTIPLY_GAME_COINS, out param));
        Assert.Equal(3f, param);
        Assert.Equal(3f, Events.GetModifierParam(Modifier.MULTIPLY_GAME_COINS));
        Assert.False(Events.IsModifierActive(Modifier.INFINITE_BOOST, out param));
        Assert.Equal(1f, param);
        Assert.Equal(1f, Events.GetModifierParam(Modifier.INFINITE_BOOST));
        Assert.True(Events.IsTrialItem("jetpack"));
        Assert.Equal(50, Events.GetTrialItemBonusCoins("jetpack"));
        Assert.True(Events.IsTrialItemSetToDefault("jetpack"));
        Assert.False(Events.IsTrialItem("boots"));

        // Version 250 equal to minVersion keeps the event active; 200 turns off the event, its
        // modifier and the trial bonus.
        Game.Instance.Version = 250;
        Assert.True(Events.IsCurrentEventActive());
        Game.Instance.Version = 200;
        Assert.False(Events.IsModifierActive(Modifier.MULTIPLY_GAME_COINS));
        Assert.Equal(0, Events.GetTrialItemBonusCoins("jetpack"));
        Assert.False(Events.IsCurrentEventActive());
    }

    [Fact]
    public void QuestCollectiblesCountUpToThePrize()
    {
        PlayerPrefs.SetInt("STAT_SESSIONS", 3);
        Events.ServerUpdate(Event());
        Restart();
        Events.ServerUpdate(Event());
        Game.UI.InGame.Show();
        Assert.True(Game.UI.InGame.IsCollectibleCounterShowing);

        // 12 of 20 gives "12 / 20". Adding 9 takes the UI count to 21 but the stored count stops
        // at 20; the prize is granted once, so one more collectible adds no currency.
        Events.AddSeasonalCollectible(12);
        Assert.Equal("12 / 20", Events.GetCollectibleCounterText());
        Assert.NotNull(Events.GetCollectibleLogo());
        Assert.Same(Resources.Load<Sprite>("UI/Collectibles/collectRose"), Events.GetCollectibleLogo());
        Assert.Equal(12, Game.UI.InGame.CollectibleCount);
        Assert.True(Events.ShouldShowCollectibleCount());

        Events.AddSeasonalCollectible(9);
        Assert.Equal(21, Game.UI.InGame.CollectibleCount);
        Assert.Equal(20, Events.GetNumCollectiblesGot());
        Assert.Contains("\"hasGotPrize\":true", PlayerPrefs.GetString("EVENT_STATE"));
        Assert.True(Events.IsCurrentEventCompleted());
        Assert.True(Game.Inventory.HasKong("cloud"));
        Assert.Equal(1000, Game.Inventory.GetCurrency("cn"));
        Assert.Empty(Game.Level.GetSpawnerNormal().Collectibles);
        Assert.False(Game.UI.InGame.IsCollectibleCounterShowing);
        Assert.False(Events.ShouldShowCollectibleCount());
        Events.AddSeasonalCollectible(1);
        Assert.Equal(1000, Game.Inventory.GetCurrency("cn"));
    }

    [Fact]
    public void PushesAreScheduledBeforeTheEndAtAReasonableHour()
    {
        // The end falls at 02:30 two days ahead, so 3 hours before it is 23:30 tomorrow. The push
        // is expected at 09:00 the day after, within a minute. The 60-hour push is already past
        // and only logs an error.
        DateTime tomorrow = DateTime.Today.AddDays(1);
        double dueAtHalfPastEleven = (tomorrow.AddHours(23.5) - DateTime.Now).TotalHours;
        string output = Capture(() => Events.ServerUpdate(Event(endHours: dueAtHalfPastEleven + 3, pushes: "3,60")));
        LocalNotifications.Notification push = Assert.Single(LocalNotifications.Pending);
        Assert.Equal(new[] { "Spring", "Last day" }, new[] { push.title, push.message });
        Assert.InRange(push.fireTime - tomorrow.AddDays(1).AddHours(9), TimeSpan.FromMinutes(-1), TimeSpan.FromMinutes(1));
        Assert.Contains("Error: LiveEvents : Failed to set Event Push as date was in the past", output);

        ClearSavedEvent();
        // With no texts the push falls back to a generic title and message.
        Events.ServerUpdate(Event(texts: ""));
        push = LocalNotifications.Pending.Last();
        Assert.Equal(new[] { "Live event", "The event ends soon!" }, new[] { push.title, push.message });
    }

    [Fact]
    public void LookAndRewardFollowTheEvent()
    {
        // Before any event: grey colour, no kong reward, an empty kong id and no collectables.
        Assert.Equal(Color.grey, Events.GetEventColor());
        Assert.False(Events.DoesEventRewardKong());
        Assert.Equal("", Events.GetEventRewardKong());
        Assert.False(Events.DoesEventHaveCollectables());

        Events.ServerUpdate(Event());
        Assert.Same(UIResourceTextures.GetEventSprite("default"), Events.GetEventIcon());
        Assert.NotNull(Events.GetEventIcon());
        Assert.Equal(new Color(0x48 / 255f, 0x90 / 255f, 0x49 / 255f), Events.GetEventColor());
        Assert.True(Events.DoesEventRewardKong());
        Assert.Equal("cloud", Events.GetEventRewardKong());
        Assert.True(Events.DoesEventHaveCollectables());

        // CompleteEvent marks the event completed without granting the prize.
        Events.CompleteEvent();
        Assert.True(Events.IsCurrentEventCompleted());
        Assert.Contains("\"hasGotPrize\":false", PlayerPrefs.GetString("EVENT_STATE"));
    }

    [Fact]
    public void LeavingTheAppSavesTheState()
    {
        // EVENT_STATE is blanked so the assert shows that quitting writes it again.
        Events.ServerUpdate(Event());
        PlayerPrefs.SetString("EVENT_STATE", "");
        Engine.Quit();
        Assert.Contains("\"id\":\"spring\"", PlayerPrefs.GetString("EVENT_STATE"));
    }
}
