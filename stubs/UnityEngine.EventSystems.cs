// Stand-in for the engine's input events (namespace UnityEngine.EventSystems): the scripts import
// it and call none of it; touches reach the game's screens as direct calls.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
