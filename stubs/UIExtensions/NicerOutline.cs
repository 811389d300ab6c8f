// Stand-in for UI Extensions' NicerOutline (UnityEngine.UI.Extensions): an outline effect on a UI
// element, holding its colour and offset; no mesh is drawn here.
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : BaseMeshEffect
    {
        public Color effectColor;
        public Vector2 effectDistance;
    }
}
