// Stand-in for the Unity engine's UI (UnityEngine.UI: Button, Image) and events
// (UnityEngine.Events: UnityAction, UnityEvent). Nothing is drawn; the host clicks a button by
// invoking its onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        internal UnityEvent CopyTo(UnityEvent e) { e.listeners = new List<UnityAction>(listeners); return e; }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override bool NeedsRectTransform => true;
        internal override void AfterClone() { onClick = (ButtonClickedEvent)onClick.CopyTo(new ButtonClickedEvent()); }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Color color = Color.white;
        internal override bool NeedsRectTransform => true;
    }
}
