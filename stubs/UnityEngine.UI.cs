// Stand-in for the engine's UI (namespace UnityEngine.UI): the widgets hold what they would draw.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
