// Stand-in for Unity's mouse messages on colliders: on a press the nearest collider under the pointer (a
// BoxCollider hit by the ray or a 2D collider holding the point), through the cameras from the highest depth
// down, gets OnMouseDown(); on the release the same object gets OnMouseUp() (parameterless methods only). Also tells the host where to touch
// an object.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Pointer
    {
        static GameObject pressed;

        internal static void Reset() { pressed = null; }

        internal static void Messages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Component hit = HitAt(Input.mousePosition);
                pressed = hit == null ? null : hit.gameObject;
                if (pressed != null) Send(pressed, "OnMouseDown");
            }
            else if (Input.GetMouseButtonUp(0))
            {
                GameObject go = pressed;
                pressed = null;
                if (go != null) Send(go, "OnMouseUp");
            }
        }

        // Like SendMessage, but only to methods without parameters: the scripts' OnMouseDown(GameObject)
        // and OnMouseUp(GameObject) receive TouchManager's messages, not the engine's.
        static void Send(GameObject go, string message)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c == null) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), message);
                if (m == null || m.GetParameters().Length != 0) continue;
                Engine.Guard(() =>
                {
                    if (m.Invoke(c, null) is IEnumerator routine) mb.StartCoroutine(routine);
                }, c.GetType().Name + "." + message);
            }
        }

        /// <summary>The collider a touch at a screen point reaches: the nearest one along the ray of the
        /// highest-depth camera that reaches any.</summary>
        internal static Component HitAt(Vector3 screen)
        {
            List<Collider2D> flat = Engine.Components<Collider2D>().Where(c => c.Live).ToList();
            foreach (Camera cam in Camera.allCameras.Reverse())
            {
                Ray ray = cam.ScreenPointToRay(screen);
                Component best = null;
                float bestD = float.PositiveInfinity;
                if (Physics.Raycast(ray, out RaycastHit hit)) { best = hit.collider; bestD = hit.distance; }
                if (System.Math.Abs(ray.direction.z) > 1e-6f)
                    foreach (Collider2D c in flat)
                    {
                        float d = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                        if (d >= 0 && d < bestD && c.OverlapPoint(ray.GetPoint(d))) { best = c; bestD = d; }
                    }
                if (best != null) return best;
            }
            return null;
        }

        /// <summary>Host: the screen point (pixels) where a touch reaches the active object go (or one of its
        /// children), seen through the highest-depth camera that shows it; its collider's centre when something
        /// else covers it there; null when no camera shows it.</summary>
        public static Vector3? ScreenPointOf(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return null;
            List<Bounds> own = new List<Bounds>(), inside = new List<Bounds>();
            foreach (Collider c in Engine.Components<Collider>())
                if (c.Live && Within(c.transform, go.transform)) (c.gameObject == go ? own : inside).Add(c.bounds);
            foreach (Collider2D c in Engine.Components<Collider2D>())
                if (c.Live && Within(c.transform, go.transform)) (c.gameObject == go ? own : inside).Add(c.bounds);
            List<Bounds> boxes = own.Count > 0 ? own : inside;
            Bounds area = boxes.Count > 0 ? boxes[0] : new Bounds(go.transform.position, Vector3.zero);
            foreach (Bounds b in boxes.Skip(1))
            {
                Vector3 min = new Vector3(Mathf.Min(area.min.x, b.min.x), Mathf.Min(area.min.y, b.min.y), Mathf.Min(area.min.z, b.min.z));
                Vector3 max = new Vector3(Mathf.Max(area.max.x, b.max.x), Mathf.Max(area.max.y, b.max.y), Mathf.Max(area.max.z, b.max.z));
                area = new Bounds((min + max) * 0.5f, max - min);
            }

            Vector3? fallback = null;
            foreach (Camera cam in Camera.allCameras.Reverse())
            {
                Vector3 centre = cam.WorldToScreenPoint(area.center);
                if (centre.z <= 0) continue;
                Vector3 lo = cam.WorldToScreenPoint(new Vector3(area.min.x, area.min.y, area.center.z));
                Vector3 hi = cam.WorldToScreenPoint(new Vector3(area.max.x, area.max.y, area.center.z));
                const int n = 9;
                IEnumerable<Vector3> samples = new[] { centre }.Concat(
                    from i in Enumerable.Range(0, n) from j in Enumerable.Range(0, n)
                    select new Vector3(lo.x + (hi.x - lo.x) * (i + 0.5f) / n, lo.y + (hi.y - lo.y) * (j + 0.5f) / n, 0));
                foreach (Vector3 s in samples)
                {
                    if (s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
                    Vector3 p = new Vector3(s.x, s.y, 0);
                    if (boxes.Count == 0) return p;
                    Component hit = HitAt(p);
                    if (hit != null && Within(hit.transform, go.transform)) return p;
                    if (fallback == null) fallback = p;
                }
            }
            return fallback;
        }

        static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }
    }

    public static partial class Engine
    {
        static partial void PointerMessages() { Pointer.Messages(); }
    }
}
