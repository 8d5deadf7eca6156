using UnityEngine;

public class EntityManager
{
    private const string RESOURCE_PATH_ENTITIES = "Entities/";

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
