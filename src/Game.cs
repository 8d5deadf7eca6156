using Core;
using Logic;
using UnityEngine;

/// <summary>
/// The game's hub, started by the engine. Scripts reach its parts through the static members;
/// Awake creates each part and starts it.
/// </summary>
public class Game : MonoBehaviour
{
    public static Game Instance { get; private set; }

    /// <summary>
    /// The player of the current run, or null when there is none.
    /// </summary>
    public static Player Player;

    public static GameSave Save { get; private set; }
    public static StatsManager Stats { get; private set; }
    public static StoreManager StoreManager { get; private set; }
    public static Inventory Inventory { get; private set; }
    public static OfferManager Offers { get; private set; }
    public static GameStateManager State { get; private set; }
    public static LevelManager Level { get; private set; }
    public static GameCamera Camera { get; private set; }
    public static EntityManager Entities { get; private set; }
    public static UIManager UI { get; private set; }
    public static LiveEvents LiveEvents { get; private set; }
    public static ProtostarAdManager AdManager { get; private set; }

    /// <summary>
    /// The game's build number.
    /// </summary>
    public int Version = 300;

    public static bool IsOnline()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    void Awake()
    {
        Instance = this;
        Save = new GameSave();
        Stats = new StatsManager();
        StoreManager = new StoreManager();
        Inventory = new Inventory();
        Offers = new OfferManager();
        State = new GameStateManager();
        State.AddState(new GameStateDailyChallenge());
        Level = new LevelManager();
        Camera = new GameObject("Camera").AddComponent<GameCamera>();
        Entities = new EntityManager();
        UI = new UIManager();
        LiveEvents = new LiveEvents();

        LiveEvents.Init();
        LiveEvents.PostInit();
        AdManager = new GameObject("AdManager").AddComponent<ProtostarAdManager>();
        AdManager.Init();
        Cloud.Init();
        Stats.IncrementStatPersistent(STAT.SESSIONS);
    }

    void Update()
    {
        LiveEvents.UpdateEvents();
        AdManager.UpdateService();
    }

    void OnApplicationQuit()
    {
        LiveEvents.OnLeavingApp();
    }
}
