// A plain stand-in for the Unity engine, written for this project from what the game calls; not Unity.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        // Whether the host delivered this frame's touch over the UI.
        public bool IsPointerOverGameObject(int pointerId) => Engine.touch != null && Engine.touchOverUI;
    }
}
