/*
 * Tracks one server-defined live event. Its definition and the player's progress are saved as JSON
 * under separate keys; Init reads them back and PostInit must follow, dropping an event outside
 * its dates. ServerUpdate takes definitions from the server: a new id resets progress through
 * SetNewEvent, while the same id keeps it. While an event is current, InitAssets registers its
 * collectibles with the level's normal spawner, and AddSeasonalCollectible counts pickups toward
 * the quest and awards its prizes. Modifier and trial-item queries answer only for a player with
 * at least three sessions on a build meeting minVersion. UpdateEvents must be polled so an event
 * past its end is cleared from the save, the spawner and pending notifications.
 */
using UnityEngine;
using System;
using System.Text;

public class LiveEvents
{
    /// <summary>
    /// Raised with true when SetupAssets finds a restored event current, and with false after
    /// SetNewEvent or when the intro prompt is dismissed. It starts as an empty lambda, so the
    /// unguarded invocations in this class have a target.
    /// </summary>
    public Action<bool> OnLiveEventUpdated = (bool a) => { };

    [Serializable]
    public class EventDefinition
    {
        /// <summary>
        /// Modifier kinds gameplay asks about through IsModifierActive and GetModifierParam.
        /// Modifier.Init maps server strings onto these names, so the server must use them.
        /// </summary>
        public enum EventModifierType
        {
            MULTIPLY_GAME_COINS,
            INFINITE_BOOST,
            PRIZE_MACHINE_COST,
            BOOST_AFTER_DEATH,
            PRIZE_WHEEL_TIME,
            ADVERTS_COIN_REWARD,
            BOOST_DISTANCE,
            PRIZE_MACHINE_FREE_RESPIN,
            KONG_BONUS_COINS,
        }

        [Serializable]
        public class Quest
        {
            [Serializable]
            public class Prize
            {
                /// <summary>
                /// Compared with "kong" by DoesEventRewardKong and GetEventRewardKong. The whole
                /// prizes array goes to the inventory when the goal is reached.
                /// </summary>
                public string prizeType;
                public string id;
                public int amount;
            }

            public Prize[] prizes;
            public string collectible;
            public int amount = 15;
        }

        [Serializable]
        public class Collectibles
        {
            public string template;
            public string spawner;
            public string movement;
            public string distibution;

            public RegrowthSelectionParamsJSON chance;
        }

        [Serializable]
        public class TrialItems
        {
            public string id;
            public bool setDefault;
            public int bonusCoins;
        }

        [Serializable]
        public class EventPushNotifications
        {
			public int timeInHoursFromEnd;

            /// <summary>
            /// Schedules one notification timeInHoursFromEnd hours before the end, but only if the
            /// player accepted notifications and the current event exists and is not completed. It
            /// reads the event through Game.LiveEvents, so callers assign m_currentEvent before
            /// EventDefinition.Init runs. With the end 10 hours away and a value of 3, the
            /// threshold is 7 hours and dt is now plus 7 hours. With the end 2 hours away, dt is an
            /// hour in the past and only an error is logged.
            /// </summary>
            public void SetupPush()
            {
				if ( Game.Save.GetNotificationState() == GameSave.NotificationState.ACCEPTED )
				{
					TimeSpan eventEndsIn = Game.LiveEvents.GetTimeTillEventEnds();
					TimeSpan timeThreshold = eventEndsIn.Subtract( new TimeSpan(timeInHoursFromEnd, 0, 0 ) );
                
	                DateTime dt = DateTime.Now.Add(timeThreshold);
	                if (	Game.LiveEvents.m_currentEvent != null && 
							!Game.LiveEvents.IsCurrentEventCompleted() && 
							dt > DateTime.Now ) {
		                                        
		                // Adjust push to a reasonable time
		                dt = NativeUtils.AdjustPushToReasonableTime(dt);

		                // The localised defaults are used unless the event supplies its own title
		                // and outro arrays.
		                string eventTitle = StringTable.Localise("GAME/LIVE_EVENT_PUSH_DEFAULT_TITLE");
		                string eventMessage = StringTable.Localise("GAME/LIVE_EVENT_PUSH_DEFAULT_BODY");
		                if(Game.LiveEvents.m_currentEvent.txtTitle != null)
		                {
		                    eventTitle = BackendManager.LocaliseFromArray(Game.LiveEvents.m_currentEvent.txtTitle);
		                }
		                if (Game.LiveEvents.m_currentEvent.txtOutro != null)
		                {
		                    eventMessage = BackendManager.LocaliseFromArray(Game.LiveEvents.m_currentEvent.txtOutro);
		                }

		                NativeUtils.NotificationSet(5, eventMessage, eventTitle, "notify_sling", "notify_icon", 1, dt, DateTime.Now);
		            } else {
		                Debug.LogError( "LiveEvents : Failed to set Event Push as date was in the past : " + dt.ToString() );
		            }
		        }
            }
        }

        [Serializable]
        public class Modifier
        {
            public string modifierType;
            public float param;
            [NonSerialized]
            public EventModifierType eventTypeEnum;

            public void Init()
            {
                // Matches the server string to an enum name. A name not in EventModifierType
                // gets a value that matches no type, so this version ignores that modifier.
                if (!System.Enum.TryParse(modifierType, out eventTypeEnum))
                {
                    eventTypeEnum = (EventModifierType)(-1);
                }
            }
        }

        // Immutable Values
        public string id;
        /// <summary>
        /// Bounds in the units Utils.GetJSMillisFromDateTime produces, compared against
        /// Game.Offers.GetNow.
        /// </summary>
        public long dateStart;
        public long dateEnd;
        public string sticker = "default";
        public string icon = "default";
        /// <summary>
        /// Compared with Game.Instance.Version. An older build gets the update prompt instead of
        /// the intro and outro, and no modifiers or trial items.
        /// </summary>
        public int minVersion;
        /// <summary>
        /// Text arrays passed to BackendManager.LocaliseFromArray. A null intro or outro suppresses
        /// that prompt, and a null title or outro keeps the push defaults.
        /// </summary>
        public string[] txtTitle;
        public string[] txtAnnounce;
        public string[] txtIntro;
        public string[] txtOutro;
        public float announceHours = 24;
        /// <summary>
        /// TriggerEventPrompts truncates this to whole hours; the outro may appear only within that
        /// many hours of dateEnd.
        /// </summary>
        public float outroHours = 24;
        public float frenzySeconds = 24;
        public bool endOnComplete;
        public bool showTimer = true;
        /// <summary>
        /// Hex string converted to a Color by GetEventColor.
        /// </summary>
        public string eventColor = "489049";

        // Serialized data
        public Quest quest;
        public TrialItems[] trialItems;
        public Collectibles[] collectibles;
        public Modifier[] modifiers;
        public EventPushNotifications[] eventPushNotifications;
        
        // Runtime
        [NonSerialized]
        public Collectibles m_questCollectible = null;

        /// <summary>
        /// Both bounds are exclusive, so at exactly dateStart or dateEnd IsEventNow is false.
        /// </summary>
        public bool IsAfterStart()
        {
            return Utils.GetJSMillisFromDateTime(Game.Offers.GetNow()) > dateStart;
        }

        public bool IsBeforeEnd()
        {
            return Utils.GetJSMillisFromDateTime(Game.Offers.GetNow()) < dateEnd;
        }

        public bool IsEventNow()
        {
            return IsAfterStart() && IsBeforeEnd();
        }

        public bool IsApplicable()
        {
            return true;
        }

        /// <summary>
        /// Stores the whole definition as JSON for Init to read on the next launch. NonSerialized
        /// runtime fields are not stored and are rebuilt by Init.
        /// </summary>
        public void Save()
        {
            Game.Save.SetStringValue(GameSave.KeyString.EVENT_CURRENT, JsonUtility.ToJson(this));
        }

        public static void ClearSave()
        {
            Game.Save.SetStringValue(GameSave.KeyString.EVENT_CURRENT, String.Empty);
        }

        internal bool IsCompletable()
        {
            return endOnComplete;
        }

        /// <summary>
        /// Goal count, or 0 when the event has no quest.
        /// </summary>
        internal int GetTotalQuestCollectables()
        {
            if (quest != null)
            {
                return quest.amount;
            }
            return 0;
        }

        /// <summary>
        /// Rebuilds runtime data after a definition is loaded or replaced: it finds the quest
        /// collectible, parses the modifier names and schedules pushes. Modifier lookups depend on
        /// it, because eventTypeEnum is not saved.
        /// </summary>
        internal void Init()
        {
            // Initialise the quest collectible
            m_questCollectible = null;
            if (quest != null && String.IsNullOrEmpty(quest.collectible) == false)
            {
                // If several entries share the template, the loop keeps the last one.
                // m_questCollectible stays null when none matches.
                for (int i = 0; i < collectibles.Length; i++ )
                {
                    if (collectibles[i].template == quest.collectible)
                    {
                        m_questCollectible = collectibles[i];
                    }
                }
            }

            if (modifiers != null)
            {
                foreach (Modifier mod in modifiers)
                {
                    mod.Init(); 
                }
            }

            if (eventPushNotifications != null)
            {
                foreach (EventPushNotifications eventPush in eventPushNotifications)
                {
                    // Pushes are scheduled on every Init, which runs from SetupAssets, SetNewEvent
                    // and ServerUpdate.
                    eventPush.SetupPush();
                }
            }
        }
    }

    [Serializable]
    public class EventState
    {
        // Immutable
        public string id;

        // Runtime
        public bool hasSeenAnnounce = false;
        public bool hasSeenIntro = false;
        public bool hasSeenOutro = false;
        public bool hasSeenUpdatePrompt = false;
        public bool hasCompleted = false;
        public bool hasGotPrize = false;
        /// <summary>
        /// AddSeasonalCollectible clamps this to the quest amount before saving.
        /// </summary>
        public int collectiblesCollected = 0;

        public EventState(string eventId)
        {
            id = eventId;
        }

        public void Save()
        {
            Game.Save.SetStringValue(GameSave.KeyString.EVENT_STATE, JsonUtility.ToJson(this));
        }

        public static void ClearSave()
        {
            Game.Save.SetStringValue(GameSave.KeyString.EVENT_STATE, String.Empty);
        }
    }

    /// <summary>
    /// Null when nothing is stored or the stored event fell outside its dates.
    /// EventPushNotifications.SetupPush also reads it directly.
    /// </summary>
    private EventDefinition m_currentEvent = null;
    /// <summary>
    /// Progress for m_currentEvent. Init restores it from the save, SetNewEvent replaces it, and
    /// SetupAssets nulls it together with the definition.
    /// </summary>
    private EventState m_eventState = null;
    /// <summary>
    /// Quest collectible template used by GetCollectibleLogo. Only InitAssets assigns it.
    /// </summary>
    private CollectibleTemplate m_questCollectibleTemplate = null;

    /// <summary>
    /// Folder prefix for the collectible templates and spawners InitAssets loads.
    /// </summary>
    private const string RESOURCE_PATH_COLLECTIBLE = "LiveEvents/Collectible/";

    /// <summary>
    /// SetupAssets and SetNewEvent set this to true for an event inside its dates. InitAssets
    /// spawns collectibles and UpdateEvents ends an event only while it is true.
    /// </summary>
    private bool m_eventIsCurrent = false;

    /// <summary>
    /// Restores the definition and the state from the save without checking dates. m_eventIsCurrent
    /// stays false until PostInit's SetupAssets confirms the event is inside its dates.
    /// </summary>
    public void Init()
    {
        m_eventIsCurrent = false;
        m_currentEvent = JsonUtility.FromJson<EventDefinition>(Game.Save.GetStringValue(GameSave.KeyString.EVENT_CURRENT));
        m_eventState = JsonUtility.FromJson<EventState>(Game.Save.GetStringValue(GameSave.KeyString.EVENT_STATE));
    }

    /// <summary>
    /// Replaces the definition and the state with built-in sample JSON and saves each. If either
    /// parse or save throws, that field is set to null and an error is logged.
    /// </summary>
    private void DEBUG_SetupManualJson()
    {

        const string sampleEvent =
"{\"id\":\"winterWonderland\",\"dateStart\":1489017509000,\"dateEnd\":1491588000000,\"minVersion\":229,\"sticker\":\"stickerMonkeyWink\",\"eventIcon\":\"default\",\"txtTitle\":[\"en\",\"Double coins Weekend!\"],\"txtAnnounce\":[\"en\",\"This weekend, Double In-Game Coins all weekend!\"],\"txtIntro\":[\"en\",\"This weekend, Double In-Game Coins all weekend!\"],\"txtOutro\":[\"en\",\"Only one day left to collect double coins!\"],\"announceTime\":24,\"outroHours\":24,\"endOnComplete\":false,\"showTimer\":true,\"quest\":{\"prizes\":[{\"type\":\"kong\",\"id\":\"cloud\",\"count\":1},{\"type\":\"currency\",\"id\":\"cn\",\"count\":1000}],\"collectible\":\"collectRose\",\"amount\":20},\"collectibles\":[{\"template\":\"collectRose\",\"spawner\":\"flying\",\"distibution\":\"normal\",\"chance\":{\"maxChance\":0.0010000000474974513,\"regrowth\":0.1,\"nonSelectTicks\":5}}],\"eventPushNotifications\":[{\"timeInHoursFromEnd\":3},{\"timeInHoursFromEnd\":2},{\"timeInHoursFromEnd\":1}],\"modifiers\":[{\"modifierType\":\"MULTIPLY_GAME_COINS\",\"param\":3},{\"modifierType\":\"INFINITE_BOOST\",\"param\":1},{\"modifierType\":\"PRIZE_MACHINE_COST \",\"param\":100},{\"modifierType\":\"BOOST_AFTER_DEATH  \",\"param\":1},{\"modifierType\":\"PRIZE_WHEEL_TIME  \",\"param\":0.5},{\"modifierType\":\"ADVERTS_COIN_REWARD  \",\"param\":2},{\"modifierType\":\"BOOST_DISTANCE \",\"param\":2},{\"modifierType\":\"PRIZE_MACHINE_FREE_RESPIN  \",\"param\":1}]}";
        const string sampleEventState = "{\"id\":\"winterWonderland\",\"hasSeenAnnounce\":false,\"hasSeenIntro\":false,\"hasSeenOutro\":false,\"hasCompleted\":false,\"hasGotPrize\":false,\"collectiblesCollected\":0}";
        try
        {
            m_currentEvent = JsonUtility.FromJson<EventDefinition>(sampleEvent);
            m_currentEvent.Save();
        }
        catch
        {
            m_currentEvent = null;
            Debug.LogError("Live Events - Couldn't create a debug event");
        }

        try
        {
            m_eventState = JsonUtility.FromJson<EventState>(sampleEventState);
            m_eventState.Save();
        }
        catch
        {
            m_eventState = null;
            Debug.Log("Live Events - Couldn't create a debug event state");
        }
        
    }

    /// <summary>
    /// Init runs before the date check. An event outside its dates is dropped from memory, but its
    /// saved strings are not cleared here.
    /// </summary>
    private void SetupAssets()
    {
        if (m_currentEvent.NotNull())
        {
            m_currentEvent.Init();

            if (m_currentEvent.IsApplicable() &&        // Check the game version is applicable
                m_currentEvent.IsEventNow())            // Check the date is in the event
            {
                m_eventIsCurrent = true;

                InitAssets();

                // true marks an event restored at start-up; SetNewEvent reports false instead.
                OnLiveEventUpdated(true);
            }
            else
            {
                m_currentEvent= null;
                m_eventState = null;
            }
        }
    }

    public void PostInit()
    {
        SetupAssets();
    }

    /// <summary>
    /// Clears and rebuilds the normal spawner's event collectibles on each call, so repeated calls
    /// do not stack entries. Nothing is added when no event is current or its quest is completed,
    /// and m_eventState must exist whenever an event is current.
    /// </summary>
    private void InitAssets()
    {
        // Always clear the collections first
        Game.Level.GetSpawnerNormal().ClearEventCollectibles();

        if (m_eventIsCurrent && m_currentEvent.NotNull() && m_currentEvent.collectibles.NotNull()  && IsRewardApplicable() && m_eventState.hasCompleted == false )
        {
            for ( int i = 0; i < m_currentEvent.collectibles.Length; i++ )
            {
                EventDefinition.Collectibles collectible = m_currentEvent.collectibles[i];

                CollectibleTemplate template = Game.Entities.LoadResourceTemplate<CollectibleTemplate>(RESOURCE_PATH_COLLECTIBLE + collectible.template);
                // A missing template or spawner resource skips that collectible without logging.
                if (template.NotNull())
                {
                    LevelPlaceholderCollectible collectibleSpawner = Resources.Load<LevelPlaceholderCollectible>(RESOURCE_PATH_COLLECTIBLE + collectible.spawner);
                    if (collectibleSpawner.NotNull())
                    {
                        collectibleSpawner.IsLiveEventCollectable = true;

                        collectibleSpawner.SetCollectible(template);

                        // Only the "normal" distribution is registered; any other value is loaded
                        // but never added.
                        if (collectible.distibution == "normal")
                        {
                            Game.Level.GetSpawnerNormal().AddCollectible(collectibleSpawner);
                        }

                        // Records the template for the HUD logo when this entry is the quest's
                        // collectible.
                        if (m_currentEvent.m_questCollectible.NotNull() && m_currentEvent.m_questCollectible.template == collectible.template)
                        {
                            m_questCollectibleTemplate = template;
                        }
                    }
                }
            }
        }

        // Always call it at the end
        Game.Level.GetSpawnerNormal().InitCollectibles();
    }

    /// <summary>
    /// Marks the quest done and saves. Later InitAssets calls spawn no collectibles for it.
    /// </summary>
    public void CompleteEvent()
    {
        if (m_eventState.NotNull())
        {
            m_eventState.hasCompleted = true;
            m_eventState.Save();
        }
    }

    public bool IsCurrentEventCompleted()
    {
        return m_eventState.NotNull() && m_eventState.hasCompleted;
    }


    /// <summary>
    /// Checks the version and the clock on each call, unlike m_eventIsCurrent, which is set only
    /// when an event is loaded.
    /// </summary>
    public bool IsCurrentEventActive()
    {
        return m_currentEvent.NotNull() && IsGameVersionValidForEvent() && m_currentEvent.IsEventNow();
    }

    /// <summary>
    /// A parse exception is swallowed and leaves newEvent null, so the current event stays. The
    /// result is true whether or not anything changed.
    /// </summary>
    public bool ServerUpdate(string data)
    {
        EventDefinition newEvent = null;
        try
        {
            newEvent = JsonUtility.FromJson<EventDefinition>(data);
        }
        catch
        {

        }

        if (newEvent.NotNull())
        {
            // A first event, or one with another id, gets a fresh EventState. A later definition of
            // the same event replaces it in place and keeps the existing progress.
            if (m_currentEvent.IsNull() || m_currentEvent.id != newEvent.id)
            {
                SetNewEvent(newEvent);
            }
            else
            {
                // m_eventState and m_eventIsCurrent are kept. Init must run before InitAssets so
                // m_questCollectible matches the new definition.
                m_currentEvent = newEvent;
                m_currentEvent.Save();
                m_currentEvent.Init();
                InitAssets();
            }
        }

        return true;
    }

    /// <summary>
    /// Polling after dateEnd ends the event once: SetNewEvent(null) nulls m_currentEvent, so later
    /// polls fail the check.
    /// </summary>
    public void UpdateEvents()
    {
        // Disable all the events if we are no longer in the event time
        if (m_eventIsCurrent == true && m_currentEvent.NotNull() && m_currentEvent.IsBeforeEnd() == false)
        {
            m_eventIsCurrent = false;
            SetNewEvent(null);
            ClearEventPushNotifications();
        }
    }

    private void ClearEventPushNotifications()
    {
        NativeUtils.NotificationClearPending();
    }

    /// <summary>
    /// A non-null event gets a fresh EventState, both are saved, and m_eventIsCurrent is recomputed
    /// from the dates. Null erases both save keys. In both cases InitAssets rebuilds the spawner
    /// and listeners receive false.
    /// </summary>
    private void SetNewEvent(EventDefinition newEvent)
    {
        m_currentEvent = newEvent;
        if ( m_currentEvent != null )
        {
            m_eventState = new EventState(newEvent.id);
            m_eventState.Save();
            m_currentEvent.Save();
            // Init runs only after m_currentEvent is assigned, because SetupPush reads the event
            // through Game.LiveEvents.
            m_currentEvent.Init();
            m_eventIsCurrent = m_currentEvent.IsApplicable() && m_currentEvent.IsEventNow();
        } else {
            EventState.ClearSave();
            EventDefinition.ClearSave();
        }

        InitAssets();

        OnLiveEventUpdated(false);
    }

    /// <summary>
    /// Saves progress again when the app is left; the definition is not re-saved here.
    /// </summary>
    public void OnLeavingApp()
    {
        if (m_eventState.NotNull())
        {
            m_eventState.Save();
        }
    }

    public bool IsGameVersionValidForEvent()
    {
        if (m_currentEvent.NotNull() && Game.Instance.Version >= m_currentEvent.minVersion)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows at most one dialog per call and returns true only for the intro or outro. For a ready
    /// player with an event, an older build gets a one-time update prompt; otherwise the intro is
    /// tried first and the outro only if the intro was not shown. allowReShowing ignores the seen
    /// flags, and without a ready player or a full event it explains that the game is offline or
    /// that no event exists.
    /// </summary>
    public bool TriggerEventPrompts( bool allowReShowing )
    {
        if (m_currentEvent.NotNull() && m_eventState.NotNull() && IsPlayerReadyForEvents() )
        {
            if (IsGameVersionValidForEvent() == false)
            {
                if (m_eventState.hasSeenUpdatePrompt == false)
                {
                    // hasSeenUpdatePrompt is set as soon as the dialog opens, whichever button is
                    // then pressed.
                    Game.UI.Dialog.ShowDialog(TermDefines.EVENT_TITLE, TermDefines.EVENT_UPDATE, OnClickedUpdate, "GAME/UPDATE", "GAME/BACK", null, UIDialog.LocaliseFlags.ALL, false, UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyFriendly));
                    m_eventState.hasSeenUpdatePrompt = true;
                    m_eventState.Save();
                }
            }
            else
            {
                if (allowReShowing || m_eventState.hasSeenIntro == false)
                {
                    // The intro flag is set only in OnPressIntroPrompt, so each call shows the
                    // intro again until a button is pressed.
                    if (m_currentEvent.txtIntro != null && m_currentEvent.IsEventNow() )
                    {
                        Game.UI.Dialog.ShowDialogOk(
                            BackendManager.LocaliseFromArray(m_currentEvent.txtTitle), 
                            BackendManager.LocaliseFromArray(m_currentEvent.txtIntro), 
                            OnPressIntroPrompt,
                            UIDialog.LocaliseFlags.BUTTONS, 
                            UIResourceTextures.GetKongSprite(m_currentEvent.sticker));

                        Game.Entities.SpawnParticle(ParticleDefines.NEW_EVENT_CONFETTI, new Vector3(0f, 8f, 0f));
                        Sound.Play(SoundDefines.CARNIVAL_CONFETTI);
                        Sound.Play(SoundDefines.SEASONAL_FANFARE);

                        return true;
                    }
                }
                if ( allowReShowing || m_eventState.hasSeenOutro == false)
                {
                    if (m_currentEvent.txtOutro != null && m_currentEvent.IsEventNow())
                    {
                        // timeInsideOutro is the time to the end minus outroHours, and the test
                        // passes when it is zero or negative. With 10 hours left and outroHours 24
                        // it is -14 hours, so the outro shows; with 30 hours left it is +6 hours
                        // and nothing shows. The cast drops fractions, so 1.5 acts as 1.
                        TimeSpan timeInsideOutro = Game.LiveEvents.GetTimeTillEventEnds().Subtract(new TimeSpan( (int)m_currentEvent.outroHours, 0,0 ));
                        if (DateTime.Now >= DateTime.Now.Add(timeInsideOutro))
                        {
                            Game.UI.Dialog.ShowDialogOk(
                                BackendManager.LocaliseFromArray(m_currentEvent.txtTitle),
                                BackendManager.LocaliseFromArray(m_currentEvent.txtOutro),
                                OnPressOutroPrompt,
                                UIDialog.LocaliseFlags.BUTTONS,
                                UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyProud));

                            return true;
                        }
                    }
                }
            }
        }
        else if ( allowReShowing )
        {
            if ( Game.IsOnline() == false )
            {
                Game.UI.Dialog.ShowDialogOk( TermDefines.EVENT_TITLE, TermDefines.EVENT_OFFLINE, null, UIDialog.LocaliseFlags.ALL, UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyHurt));
            }
            else if ( m_currentEvent == null )
            {
                Game.UI.Dialog.ShowDialogOk( TermDefines.EVENT_TITLE, TermDefines.EVENT_NONE, null, UIDialog.LocaliseFlags.ALL, UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyCurious));
            }
        }
        return false;
    }

    private void OnClickedUpdate(UIDialog.ButtonPressed button)
    {
        if (button == UIDialog.ButtonPressed.YES)
        {
            NativeUtils.LinkToStore();
        }
    }

    /// <summary>
    /// Dismissing the intro marks it seen and notifies listeners with false; the outro callback
    /// only saves its flag.
    /// </summary>
    private void OnPressIntroPrompt(UIDialog.ButtonPressed obj)
    {
        m_eventState.hasSeenIntro = true;
        m_eventState.Save();

        OnLiveEventUpdated(false);
    }

    private void OnPressOutroPrompt(UIDialog.ButtonPressed obj)
    {
        m_eventState.hasSeenOutro = true;
        m_eventState.Save();
    }

    /// <summary>
    /// Requires a persistent session count of at least 3. Before that, prompts, modifiers, trial
    /// items and the HUD counter stay off, while InitAssets still spawns collectibles.
    /// </summary>
    public bool IsPlayerReadyForEvents()
    {
        return Game.Stats.GetStatPersistent(STAT.SESSIONS) >= 3;
    }

    /// <summary>
    /// True only while the quest names a matching collectible, the quest is unfinished and the
    /// player is ready. Dates and version are not checked.
    /// </summary>
    internal bool ShouldShowCollectibleCount()
    {
        if (m_eventState.NotNull() && m_currentEvent.NotNull() && m_currentEvent.m_questCollectible.NotNull() && m_eventState.hasCompleted == false && IsPlayerReadyForEvents() )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns on the first modifier of the type. Modifiers that Init could not parse never match.
    /// </summary>
    internal bool IsModifierActive(EventDefinition.EventModifierType eventType)
    {
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.modifiers.NotNull())
        {
            foreach (EventDefinition.Modifier mod in m_currentEvent.modifiers)
            {
                if (mod.eventTypeEnum == eventType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// param is 1 when nothing matches, the same value GetModifierParam returns.
    /// </summary>
    internal bool IsModifierActive(EventDefinition.EventModifierType eventType, out float param)
    {
        param = 1;
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.modifiers.NotNull())
        {
            foreach (EventDefinition.Modifier mod in m_currentEvent.modifiers)
            {
                if (mod.eventTypeEnum == eventType)
                {
                    param = mod.param;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ids are compared with ordinal string equality.
    /// </summary>
    internal bool IsTrialItem(string id)
    {
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.trialItems.NotNull() && IsPlayerReadyForEvents())
        {
            foreach (EventDefinition.TrialItems item in m_currentEvent.trialItems)
            {
                if (id == item.id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gives 0 both when nothing matches and when a listed item has no bonus.
    /// </summary>
    internal int GetTrialItemBonusCoins(string id)
    {
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.trialItems.NotNull())
        {
            foreach (EventDefinition.TrialItems item in m_currentEvent.trialItems)
            {
                if (id == item.id)
                {
                    return item.bonusCoins;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// True if any entry with this id has setDefault set, not only the first entry with the id.
    /// </summary>
    internal bool IsTrialItemSetToDefault(string id)
    {
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.trialItems.NotNull() )
        {
            foreach (EventDefinition.TrialItems item in m_currentEvent.trialItems)
            {
                if (id == item.id && item.setDefault == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 1 when a gate fails or nothing matches, so it cannot tell an absent modifier from
    /// one whose param is 1. The overload with an out parameter can.
    /// </summary>
    internal float GetModifierParam(EventDefinition.EventModifierType eventType)
    {
        if (IsPlayerReadyForEvents() && IsGameVersionValidForEvent() && m_currentEvent.NotNull() && m_currentEvent.modifiers.NotNull())
        {
            foreach (EventDefinition.Modifier mod in m_currentEvent.modifiers)
            {
                if (mod.eventTypeEnum == eventType)
                {
                    return mod.param;
                }
            }
        }
        return 1f;
    }

    /// <summary>
    /// One builder is reused across calls; ToString still returns a new string each time.
    /// </summary>
    private StringBuilder m_counterText = new StringBuilder(8);
    internal string GetCollectibleCounterText()
    {
        if (ShouldShowCollectibleCount())
        {
            int itemsCollected = m_eventState.collectiblesCollected;

            m_counterText.Clear();
            // With 7 collected and a quest amount of 20, this gives "7 / 20".
            m_counterText.AppendFormat("{0} / {1}", itemsCollected, m_currentEvent.quest.amount);

            return m_counterText.ToString();
        }
        return null;
    }

    internal Sprite GetCollectibleLogo()
    {
        // Needs InitAssets to have found the quest template; otherwise it returns null even while
        // the counter shows.
        if (ShouldShowCollectibleCount() && m_questCollectibleTemplate.NotNull())
        {
            return m_questCollectibleTemplate.m_uiSprite;
        }
        return null;
    }

    internal Sprite GetEventIcon()
    {
        if (m_currentEvent.NotNull())
        {
            return UIResourceTextures.GetEventSprite(m_currentEvent.icon);
        }
        return null;
    }

    /// <summary>
    /// Grey when there is no event; otherwise the eventColor string is converted by HexToColor.
    /// </summary>
    internal Color GetEventColor()
    {
        if (m_currentEvent.NotNull())
        {
            return m_currentEvent.eventColor.HexToColor();
        }
        return Color.grey;
    }

    /// <summary>
    /// True for any collectibles array, even an empty one; dates are not checked.
    /// </summary>
    internal bool DoesEventHaveCollectables()
    {
        if ( m_eventState.NotNull() && m_currentEvent.NotNull() && m_currentEvent.collectibles != null )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any prize has the type "kong".
    /// </summary>
    internal bool DoesEventRewardKong()
    {
        if (m_eventState.NotNull() && m_currentEvent.NotNull())
        {           
            foreach (EventDefinition.Quest.Prize prize in m_currentEvent.quest.prizes)
            {
                if (prize.prizeType == "kong")
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the id of the first "kong" prize, or an empty string.
    /// </summary>
    internal string GetEventRewardKong()
    {
        if (m_eventState.NotNull() && m_currentEvent.NotNull())
        {
            foreach (EventDefinition.Quest.Prize prize in m_currentEvent.quest.prizes)
            {
                if (prize.prizeType == "kong")
                {
                    return prize.id;
                }
            }
        }
        return string.Empty;
    }

    #region TimeUtils

    /// <summary>
    /// Negative once the end has passed. It uses Game.Offers.GetNow, the same clock as the date
    /// checks, while SetupPush and the outro check add the result to DateTime.Now. m_currentEvent
    /// must be set.
    /// </summary>
    public TimeSpan GetTimeTillEventEnds()
    {
        return Utils.GetDateTimeFromJSMillis(m_currentEvent.dateEnd) - Game.Offers.GetNow();
    }
    #endregion

    #region Collectables

    internal void AddSeasonalCollectible(int collected)
    {
        // Does nothing once the prize was given, so each EventState awards it at most once.
        if (m_eventState.NotNull() && m_currentEvent.NotNull() && m_eventState.hasGotPrize == false)
        {
            int count = m_eventState.collectiblesCollected;
            count += collected;

            int maxCount = m_currentEvent.GetTotalQuestCollectables();

            if (count >= maxCount)
            {
                // Reaching the goal clears spawned event collectibles and hides the counter right
                // away.
                Game.Level.GetSpawnerNormal().ClearEventCollectibles();          

                Game.Inventory.AwardLiveEventPrize(m_currentEvent.quest.prizes);

                m_eventState.hasCompleted = true;
                m_eventState.hasGotPrize = true;

                Game.UI.InGame.HideCollectableCounter();
            }

            // The UI gets the unclamped count, but the stored count is clamped. With amount 20, 18
            // held and 3 collected, the UI shows 21, 20 is saved and the prize is awarded.
            Game.UI.InGame.UpdateCollectibleCount(count);

            m_eventState.collectiblesCollected = count.ClampToCeiling(maxCount);

            m_eventState.Save();
        }
    }

    /// <summary>
    /// 0 when there is no event or no state.
    /// </summary>
    internal int GetNumCollectiblesGot()
    {
        if( m_eventState.NotNull() && m_currentEvent.NotNull() )
        {
            return m_eventState.collectiblesCollected;
        }
        return 0;
    }
    #endregion


    public bool IsThemeTemporarilyFree( string theme )
    {
        return false;
    }

    public bool IsRewardApplicable()
    {
        return true;
    }

    internal void AddSeasonalCollectibleUnique(string id)
    {
        if ( HasSeasonalCollectibleUnique(id) == false )
        {
        }
    }

    public bool HasSeasonalCollectibleUnique(string id)
    {
        return false;
    }
}
