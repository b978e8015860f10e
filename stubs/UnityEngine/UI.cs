// Stands in for the Unity engine: UI elements, the event system and scene management.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        // Where the element lies on the screen, in pixels.
        public Rect screenRect;
    }

    /// <summary>
    /// Unity's EventSystem asks the scene's raycasters and sorts hits front to back. RaycastAll
    /// here returns every UIBehaviour on an active object whose screenRect holds the point,
    /// unsorted.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake() => current = this;

        // The shown UI elements whose screen rectangle holds the point.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) =>
            raycastResults.AddRange(Object.FindObjectsOfType(typeof(UIBehaviour)).Cast<UIBehaviour>()
                .Where(u => u.screenRect.Contains(eventData.position)).Select(u => new RaycastResult { gameObject = u.gameObject }));
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.UI
{
    public class Image : UIBehaviour
    {
        public Color color;
    }

    public class Slider : UIBehaviour { }

    public class Toggle : UIBehaviour { }

    public class Button : UIBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() => listeners.ToList().ForEach(l => l());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => World.nextScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = World.activeScene };

        internal static void OnLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);

        internal static void ClearLoaded() => sceneLoaded = null;
    }
}
