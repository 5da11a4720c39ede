// Stand-in for UnityEngine.Camera: found as Camera.main / Camera.allCameras; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        // No projection here: screen x,y are world x,y.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // Active enabled cameras of the scene, in creation order.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in EngineLoop.scene)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera cam && cam.enabled) list.Add(cam);
                return list.ToArray();
            }
        }
    }
}
