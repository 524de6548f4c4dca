// Stand-in for the Unity engine's UI, events and event system (not Unity itself): plain holders of
// what the game's scripts read and set. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        /// <summary>Calls the listeners in the order added.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    /// <summary>The host runs onClick when a player clicks an interactable button.</summary>
    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>The host sets the button that a player clicks.</summary>
        public GameObject currentSelectedGameObject { get; set; }

        void Awake() => current = this;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler { get; } = (handler, eventData) => handler.OnSubmit(eventData);

        /// <summary>Calls the function on each component of the target that handles the event.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
        {
            List<T> handlers = target.components.OfType<T>().ToList();
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }
    }

    /// <summary>The scene-side component that runs what the scene wired to submit.</summary>
    public class EventTrigger : MonoBehaviour, ISubmitHandler
    {
        public Events.UnityEvent submit { get; } = new Events.UnityEvent();
        public void OnSubmit(BaseEventData eventData) => submit.Invoke();
    }
}
