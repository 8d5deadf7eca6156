/// <summary>
/// The circular track drawn behind a turning tunnel ("trackCircular").
/// </summary>
public class LevelDecorationCircle : LevelEntity
{
}
