// Stand-in for the Unity engine: cameras, and the visual components, which only keep the values the
// scripts set. Not a renderer.
namespace UnityEngine
{
    /// <summary>An orthographic camera over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Find<Camera>())
                    if (c.enabled && c.awoken && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The projection is always orthographic in this stub; Unity cameras can be perspective and
        /// are by default.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(l.x / HalfWidth * Screen.width / 2 + Screen.width / 2f,
                               l.y / orthographicSize * Screen.height / 2 + Screen.height / 2f, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var l = new Vector3((s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                                (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, s.z);
            return transform.position + transform.rotation * l;
        }

        /// <summary>
        /// The ray starts in the camera's own plane here; in Unity it starts on the near clip
        /// plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward);
    }

    public class Light : Behaviour { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class MeshRenderer : Component { public Material material; }
    public class ParticleSystem : Component { public float startSize = 1; }

    public class ParticleEmitter : Component
    {
        public Vector3 rndVelocity;
        public float minEnergy, maxEnergy, minEmission, maxEmission;
    }

    public class InteractiveCloth : Component { public Vector3 externalAcceleration; }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => positions = new Vector3[count];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta, anchoredPosition;
    }
}
