using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    // ComposerScene: the walls the scene holds, laid out under the composer's level parent.
    public static class ComposerScene
    {
        public static void Build()
        {
            var composer = Add<ComposerController>("ComposerController");
            composer.levelParent = Obj("Level");
            var x = 0f;
            foreach (var path in new[] { "Walls/4x4/1", "Walls/4x5/12", "Walls/4x4/filled/1", "Walls/4x5/filled/2" })
            {
                var wall = Object.Instantiate(Resources.Load<GameObject>(path), composer.levelParent.transform);
                wall.name = path.Substring("Walls/".Length).Replace('/', '-');
                wall.transform.localPosition = new Vector3(x, 0, 0);
                x += 6;
            }
            Camera(new Vector3(x / 2 - 3, 20, 0), x);
        }

        // A main camera looking down at the walls laid out along x.
        public static Camera Camera(Vector3 position, float width)
        {
            var camera = Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = width;
            camera.transform.position = position;
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            return camera;
        }
    }
}
