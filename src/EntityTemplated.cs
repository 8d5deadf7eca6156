/// <summary>
/// A level entity set up from a template, which Game.Entities hands over when it spawns it.
/// </summary>
public class EntityTemplated<T> : LevelEntity where T : EntityTemplateBase
{
    public T Template { get; private set; }

    public override void SetTemplate(EntityTemplateBase template)
    {
        Template = (T)template;
        InitTemplate();
    }

    public virtual bool InitTemplate()
    {
        return true;
    }
}
