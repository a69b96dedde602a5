// Stand-in for the Unity engine (UnityEngine), not the product: RectTransformUtility, screen points on UI rectangles.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point, cast from the camera onto the rectangle's plane, in the rectangle's local space.
        /// With no camera (a Screen Space Overlay canvas) the screen point is the world point. False when the
        /// ray runs along the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin, direction;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
                direction = Vector3.forward;
            }
            else
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
                direction = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
            }

            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(direction, normal);
            if (Mathf.Approximately(along, 0f)) return false;

            float t = Vector3.Dot(rect.position - origin, normal) / along;
            localPoint = rect.InverseTransformPoint(origin + direction * t);
            return true;
        }
    }
}
