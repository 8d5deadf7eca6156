using UnityEngine;

public class CollectibleTemplate : EntityTemplateBase
{
    /// <summary>
    /// The collectible as the counter shows it.
    /// </summary>
    public Sprite m_uiSprite;
}
