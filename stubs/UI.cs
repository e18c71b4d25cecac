// Stand-in for Unity's UI, events, event system, scene manager and the namespaces the scripts only
// import (not Unity's code). No layout: the player presses buttons by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        /// <summary>
        /// This stub has no RemoveListener, which Unity's UnityEvent has.
        /// </summary>
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToList()) call(); }
        internal UnityEvent Remap(Func<Delegate, object> remap)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.calls = calls.Select(c => (UnityAction)remap(c)).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
        public bool IsInteractable() => interactable;
    }

    public class CanvasScaler : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult { }
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>The stand-in has no UI layout, so no press lands on UI and every press reaches the world.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        void OnEnable() => current = this;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }
    public class AsyncOperation { }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void Clear() => sceneLoaded = null;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.Queue(sceneName, mode, false);
        /// <summary>
        /// Unity's operation reports progress and isDone for the unload; this stub's returns an
        /// empty object while the unload waits in the queue.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) { Engine.Queue(sceneName, LoadSceneMode.Additive, true); return new AsyncOperation(); }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Only imported by SoundController.</summary>
    public class AudioMixer : Object { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only imported by ToolDetails.</summary>
    public interface ISocialPlatform { }
}
