using UnityEngine;

/// <summary>
/// The data an entity is spawned with, loaded as an asset and handed to the entity by Game.Entities.
/// </summary>
public class EntityTemplateBase : ScriptableObject
{
}
