using UnityEngine;

/// <summary>
/// An object of the level, spawned by Game.Entities and taken out of the level by Despawn.
/// </summary>
public class LevelEntity : MonoBehaviour
{
    /// <summary>
    /// How far below the camera an entity may fall before it leaves the level.
    /// </summary>
    private const float DESPAWN_DISTANCE_BELOW_CAMERA = 30f;

    public virtual void SetMirrored(bool mirror)
    {
    }

    public virtual void SetTemplate(EntityTemplateBase template)
    {
    }

    /// <summary>
    /// The entity's own per-frame work: once the camera has left it behind, it leaves the level.
    /// </summary>
    public void UpdateLevelEntity()
    {
        if (transform.position.y < Game.Camera.Position.y - DESPAWN_DISTANCE_BELOW_CAMERA)
        {
            Despawn();
        }
    }

    public virtual void OnDespawn()
    {
    }

    public virtual void OnRevive()
    {
    }

    public void Despawn()
    {
        OnDespawn();
        Destroy(gameObject);
    }
}
