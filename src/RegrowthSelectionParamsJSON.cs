using System;

/// <summary>
/// A collectible's chance to be picked, as the server sends it.
/// </summary>
[Serializable]
public class RegrowthSelectionParamsJSON
{
    public float maxChance;
    public float regrowth;
    public int nonSelectTicks;
}
