// Stand-in for Unity's camera, screen and physics (Unity is not rebuilt here): an orthographic view
// computed from the camera's position, orthographicSize and the screen size, and ray hits on boxes.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        SolidColor
    }

    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public CameraClearFlags clearFlags;
        public Color backgroundColor;

        /// <summary>
        /// The first camera in the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Returns the first object in creation order that has any Camera. Unity's
                // Camera.main instead looks for an enabled camera tagged MainCamera.
                foreach (GameObject go in GameObject.All)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Screen pixels, origin bottom-left; z is the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = gameObject.transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(
                eye.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                eye.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                eye.z + position.z
            );
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The direction is fixed at +z whatever the camera's rotation, where Unity uses the
            // camera's forward.
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest box in front of the ray: centred on its object, size times localScale.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.PositiveInfinity;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (GameObject go in GameObject.All)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null)
                {
                    continue;
                }
                Vector3 p = go.transform.position;
                Vector3 s = go.transform.localScale;
                float[] centre = { p.x, p.y, p.z };
                float[] half = { System.Math.Abs(box.size.x * s.x) / 2, System.Math.Abs(box.size.y * s.y) / 2, System.Math.Abs(box.size.z * s.z) / 2 };
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float low = centre[i] - half[i];
                    float high = centre[i] + half[i];
                    if (direction[i] == 0)
                    {
                        if (origin[i] < low || origin[i] > high)
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float a = (low - origin[i]) / direction[i];
                    float b = (high - origin[i]) / direction[i];
                    enter = System.Math.Max(enter, System.Math.Min(a, b));
                    exit = System.Math.Min(exit, System.Math.Max(a, b));
                }
                if (enter <= exit && enter >= 0 && enter < nearest)
                {
                    nearest = enter;
                    // Only the collider is recorded; Unity's RaycastHit also carries point, normal
                    // and distance.
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }
}
