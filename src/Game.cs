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

    public static GameCamera Camera { get; private set; }
    public static EntityManager Entities { get; private set; }
    public static ProtostarAdManager AdManager { get; private set; }

    void Awake()
    {
        Instance = this;
        Camera = new GameObject("Camera").AddComponent<GameCamera>();
        Entities = new EntityManager();

        AdManager = new GameObject("AdManager").AddComponent<ProtostarAdManager>();
        AdManager.Init();
        Cloud.Init();
    }

    void Update()
    {
        AdManager.UpdateService();
    }
}
