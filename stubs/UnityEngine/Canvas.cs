// Stand-in for Unity's engine: Canvas, CanvasGroup, CanvasRenderer and Font (UI holders, nothing is drawn).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class CanvasGroup : Behaviour
    {
    }

    public class CanvasRenderer : Component
    {
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }
}
