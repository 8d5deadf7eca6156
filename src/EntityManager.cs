using UnityEngine;

public class EntityManager
{
    private const string RESOURCE_PATH_ENTITIES = "Entities/";
    private const string RESOURCE_PATH_PARTICLES = "Particles/";

    public T LoadResourceTemplate<T>(string path) where T : EntityTemplateBase
    {
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// Creates the named particle effect at the position and plays it.
    /// </summary>
    public ParticleSystem SpawnParticle(string name, Vector3 position)
    {
        GameObject prefab = Resources.Load<GameObject>(RESOURCE_PATH_PARTICLES + name);
        if (prefab == null)
        {
            Debug.LogError("Entities : no particle named " + name);
            return null;
        }

        ParticleSystem particle = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<ParticleSystem>();
        particle.Play();
        return particle;
    }

    /// <summary>
    /// Creates the named entity from its asset at the position and hands it the template, if any.
    /// </summary>
    public LevelEntity Spawn(string name, EntityTemplateBase template, Vector3 position)
    {
        GameObject prefab = Resources.Load<GameObject>(RESOURCE_PATH_ENTITIES + name);
        if (prefab == null)
        {
            Debug.LogError("Entities : no entity named " + name);
            return null;
        }

        LevelEntity entity = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<LevelEntity>();
        if (template != null)
        {
            entity.SetTemplate(template);
        }
        return entity;
    }
}
