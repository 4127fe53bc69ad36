// Stand-in for the engine's scenes: each builds the objects that the code finds by name.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public static void RegisterAll()
        {
            Engine.RegisterScene("main", MainScene);
            Engine.RegisterScene("testlogin", () => new GameObject("TestLogin").AddComponent<TestLogin>());
            Engine.RegisterScene("testnavmesh", TestNavMeshScene);
            Engine.RegisterScene("testtriangle", () => new GameObject("TestTriangle").AddComponent<TestTriangle>());
        }

        /// <summary>The game's start scene: UI canvas and layers, cameras, event system, managers, then the script object with Main.</summary>
        public static void MainScene()
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<GraphicRaycaster>();
            foreach (string layer in new[] { "BgLayer", "DefaultLayer", "SceneLayer", "PanelLayer", "PopLayer", "ConfirmLayer", "WarnLayer" })
            {
                GameObject go = new GameObject(layer);
                go.AddComponent<RectTransform>();
                go.transform.SetParent(canvas.transform, false);
            }
            new GameObject("UICamera").AddComponent<Camera>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("HUDCanvas").AddComponent<Canvas>();
            new GameObject("HUDCamera").AddComponent<Camera>();
            // The asset manager lives here and calls back after the scenes it loads are up.
            Object.DontDestroyOnLoad(new GameObject("GameManager"));
            // The map camera pans and zooms as in the game's scenes.
            MainCamera().AddComponent<InputComponent>();
            new GameObject("Main").AddComponent<global::Main>();
        }

        private static GameObject MainCamera()
        {
            GameObject cam = new GameObject("MainCamera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.AddComponent<Camera>();
            return cam;
        }

        /// <summary>A camera over a ground quad with a collider, and the walker.</summary>
        private static void TestNavMeshScene()
        {
            MainCamera();
            GameObject quad = new GameObject("Quad");
            quad.AddComponent<BoxCollider>().size = new Vector3(40, 40, 0.1f);
            new GameObject("Walker").AddComponent<TestNavMesh>();
        }
    }
}
