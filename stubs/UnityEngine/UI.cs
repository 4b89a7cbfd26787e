// Stand-in for Unity's UI and events: texts, selectables, buttons and their click events. Not a UI.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Selectable : MonoBehaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        /// <summary>Listeners added at run time are not copied with the button.</summary>
        [field: System.NonSerialized] public Events.UnityEvent onClick { get; private set; } = new Events.UnityEvent();
    }
}
