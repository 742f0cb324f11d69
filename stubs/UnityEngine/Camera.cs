// Stand-in for Unity's Camera: a full-screen view looking along +z from its position (its rotation is
// ignored), orthographic (visible height 2 * orthographicSize) or perspective (vertical fieldOfView), that maps
// screen pixels ((0,0) bottom-left) to world points and rays and back. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Enabled cameras on active objects, lowest depth first (creation order among equals).</summary>
        public static Camera[] allCameras =>
            Engine.Components<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToArray();

        public static int allCamerasCount => allCameras.Length;

        /// <summary>The first enabled camera tagged MainCamera, or null.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        // Half the view's width and height at distance d in front of the camera.
        float HalfHeight(float d) => orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Screen pixel to -1..1 across the view.
        static float Nx(float sx) => sx / Screen.width * 2f - 1f;
        static float Ny(float sy) => sy / Screen.height * 2f - 1f;

        /// <summary>The world point at screen (x, y), position.z units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = HalfHeight(position.z);
            return new Vector3(c.x + Nx(position.x) * h * aspect, c.y + Ny(position.y) * h, c.z + position.z);
        }

        /// <summary>Screen pixels of a world point; z is its distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float d = position.z - c.z;
            float h = HalfHeight(d);
            if (h == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, d);
            return new Vector3(((position.x - c.x) / (h * aspect) + 1f) / 2f * Screen.width,
                               ((position.y - c.y) / h + 1f) / 2f * Screen.height, d);
        }

        /// <summary>The ray from the camera through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
            return new Ray(c, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - c);
        }
    }
}
