// Stand-in for Unity's scene manager, UI and event system (UnityEngine.SceneManagement,
// UnityEngine.UI, UnityEngine.EventSystems): plain components, nothing drawn.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The running scene ends at the end of the frame; then the named one is built.
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Clone()
        {
            Button copy = (Button)base.Clone();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class GridLayoutGroup : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current;

        public EventSystem() => current = this;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
