// Stand-in for Unity's Canvas, RectTransformUtility and ICanvasRaycastFilter (namespace UnityEngine); nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public interface ICanvasRaycastFilter { }

    public static class RectTransformUtility
    {
        // A screen point cast onto the rect's plane (straight along z without a camera, as for an overlay canvas).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.forward;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f)
                return false;
            float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (t < 0f)
                return false;
            localPoint = rect.InverseTransformPoint(ray.origin + ray.direction * t);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out local) && rect.rect.Contains(local);
        }
    }
}
