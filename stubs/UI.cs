// Stand-in for Unity's events and uGUI: UnityEvent, Image, Button and an EventSystem. The host
// says which UI object the pointer is over (StandIn.PointerOver); the EventSystem sends pointer
// enter and exit to that object and its parents, and clicks the Button under a left press and
// release.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace UnityEngine.Events
{
    /// <summary>
    /// EventSystem.Update sends exits before enters whenever the pointer target changes, then
    /// clicks the Button over which a left press both began and ended.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Its listeners are runtime listeners: Instantiate does not copy them.</summary>
    [Serializable]
    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToList()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        private GameObject _entered, _pressed;
        private bool _wasDown;

        private void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() => StandIn.PointerOver != null && StandIn.PointerOver.activeInHierarchy;

        private static List<GameObject> Chain(GameObject target)
        {
            var chain = new List<GameObject>();
            for (Transform t = target ? target.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        private void Update()
        {
            GameObject over = IsPointerOverGameObject() ? StandIn.PointerOver : null;
            if (over != _entered)
            {
                List<GameObject> oldChain = Chain(_entered), newChain = Chain(over);
                var data = new PointerEventData();
                foreach (GameObject g in oldChain.Except(newChain))
                    foreach (IPointerExitHandler handler in g.components.OfType<IPointerExitHandler>()) handler.OnPointerExit(data);
                foreach (GameObject g in newChain.Except(oldChain))
                    foreach (IPointerEnterHandler handler in g.components.OfType<IPointerEnterHandler>()) handler.OnPointerEnter(data);
                _entered = over;
            }

            bool down = Mouse.current.leftButton.isPressed;
            if (down && !_wasDown) _pressed = over;
            // The stub clicks without checking that the Button is active or interactable, unlike
            // uGUI's Button, which ignores a click in either case.
            if (!down && _wasDown && over != null && over == _pressed)
                over.GetComponentInParent<UI.Button>()?.onClick.Invoke();
            _wasDown = down;
        }
    }
}
