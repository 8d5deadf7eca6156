using UnityEngine;

/// <summary>
/// A place in the level where a collectible appears.
/// </summary>
public class LevelPlaceholderCollectible : MonoBehaviour
{
    public bool IsLiveEventCollectable;

    public CollectibleTemplate Collectible { get; private set; }

    public void SetCollectible(CollectibleTemplate template)
    {
        Collectible = template;
    }
}
