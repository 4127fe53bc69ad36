// Stand-in for the game engine (UnityEngine): camera; screen points map to the world as for an orthographic view.
namespace UnityEngine
{
    /// <summary>
    /// Projection, ray casts and screen picking are computed by hand over the scene's objects, and
    /// these methods never read orthographic, so a perspective camera still maps as orthographic
    /// here, unlike Unity.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllSceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>Screen (0,0) is bottom-left; z is the distance along the view direction.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize;
            // With a 1920 by 1080 screen and size 5, screen point (1920, 540) gives local x =
            // (1*2-1)*5*1.778 ≈ 8.89 and y = 0, which is then rotated and offset by the camera's
            // transform.
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographicSize;
            return new Vector3((local.x / (h * aspect) + 1f) / 2f * Screen.width, (local.y / h + 1f) / 2f * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box (rotation is not applied) of size scaled by the object's scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.MaxValue);
        }

        /// <summary>The nearest box collider of an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only BoxColliders are tested here, whereas Unity's Raycast also hits other
                // collider shapes.
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float d;
                    if (box.enabled && Intersect(ray, box, out d) && d <= best)
                    {
                        best = d;
                        found = true;
                        hitInfo.collider = box;
                        hitInfo.distance = d;
                        hitInfo.point = ray.GetPoint(d);
                    }
                }
            }
            return found;
        }

        private static bool Intersect(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 c = box.transform.TransformPoint(box.center);
            Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { c.x - System.Math.Abs(half.x), c.y - System.Math.Abs(half.y), c.z - System.Math.Abs(half.z) };
            float[] max = { c.x + System.Math.Abs(half.x), c.y + System.Math.Abs(half.y), c.z + System.Math.Abs(half.z) };
            // tMin starts at 0, so a ray starting inside a box hits it at distance 0, whereas
            // Unity does not detect colliders that contain the ray's origin.
            float tMin = 0, tMax = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = System.Math.Max(tMin, t1);
                tMax = System.Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }

        /// <summary>The object whose collider is under a screen point: a 3D hit first, else a 2D box at the point.</summary>
        internal static GameObject PickObject(Camera cam, Vector3 screenPosition)
        {
            RaycastHit hit;
            if (Raycast(cam.ScreenPointToRay(screenPosition), out hit))
            {
                return hit.collider.gameObject;
            }
            Vector3 world = cam.ScreenToWorldPoint(screenPosition);
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    Vector3 c = go.transform.TransformPoint(box.offset);
                    Vector3 s = go.transform.lossyScale;
                    if (box.enabled && System.Math.Abs(world.x - c.x) <= System.Math.Abs(box.size.x * s.x) / 2 && System.Math.Abs(world.y - c.y) <= System.Math.Abs(box.size.y * s.y) / 2)
                    {
                        return go;
                    }
                }
            }
            return null;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    /// <summary>No navigation mesh is baked here: a path is the straight line from start to target.</summary>
    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new Vector3[] { sourcePosition, targetPosition };
            return true;
        }
    }

    /// <summary>Editor drawing aids; nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
