// Stand-in for Unity's camera: a perspective view from its transform over the Screen size. Nothing is
// rendered; it finds the main camera and turns screen points into rays.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Unity's default near clip plane
        const float NearClipPlane = 0.3f;

        // vertical field of view in degrees
        public float fieldOfView = 60f;

        // The enabled camera on a live object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.All<Camera>())
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                        return camera;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // Screen position in pixels, (0, 0) at the bottom left; the ray starts on the near plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float width = Screen.width, height = Screen.height;
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / width * 2f - 1f) * tan * (width / height);
            float y = (position.y / height * 2f - 1f) * tan;
            Vector3 direction = transform.rotation * new Vector3(x, y, 1f);
            return new Ray(transform.position + direction * NearClipPlane, direction);
        }
    }
}
