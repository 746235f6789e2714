// Stand-in for Unity's UnityEngine.Camera: main, orthographic projection from its transform, screen/viewport/world conversions.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera tagged "MainCamera" among the active ones.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Half width and height of the view.
        Vector2 half => new Vector2(orthographicSize * aspect, orthographicSize);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(p.x / half.x * 0.5f + 0.5f, p.y / half.y * 0.5f + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // A ray from the camera's plane through the screen point, along forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = new Vector3((position.x / Screen.width * 2 - 1) * half.x, (position.y / Screen.height * 2 - 1) * half.y, 0);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * p, r * Vector3.forward);
        }
    }
}
