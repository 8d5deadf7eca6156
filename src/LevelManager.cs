using System.Collections.Generic;

public class LevelManager
{
    private LevelSpawner m_spawnerNormal = new LevelSpawner();

    public LevelSpawner GetSpawnerNormal()
    {
        return m_spawnerNormal;
    }
}

/// <summary>
/// Places the level's collectibles. Event collectibles are added one by one, then
/// InitCollectibles makes them the ones it places.
/// </summary>
public class LevelSpawner
{
    private List<LevelPlaceholderCollectible> m_eventCollectibles = new List<LevelPlaceholderCollectible>();

    public LevelPlaceholderCollectible[] Collectibles { get; private set; } = new LevelPlaceholderCollectible[0];

    public void ClearEventCollectibles()
    {
        m_eventCollectibles.Clear();
        Collectibles = new LevelPlaceholderCollectible[0];
    }

    public void AddCollectible(LevelPlaceholderCollectible collectible)
    {
        m_eventCollectibles.Add(collectible);
    }

    public void InitCollectibles()
    {
        Collectibles = m_eventCollectibles.ToArray();
    }
}
