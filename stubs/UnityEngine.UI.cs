// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// the members that src/ calls. The host (Host.cs) sends the pointer events.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();
        protected void Raise(params object[] args)
        {
            foreach (Delegate d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { Raise(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Only interactable is checked here, while Unity's Button also ignores non-left-button clicks
    /// and clicks while the component is inactive.
    /// </summary>
    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable) onClick.Invoke(); }
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        /// <summary>
        /// Flips on any click, while Unity's Toggle ignores non-left-button clicks and clicks while
        /// inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { isOn = !isOn; }
    }
}
