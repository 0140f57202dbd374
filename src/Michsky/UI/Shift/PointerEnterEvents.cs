/*
 * Forwards UI pointer enter and exit events to inspector-assigned UnityEvents, so hover reactions
 * can be wired without code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Michsky.UI.Shift
{
    public class PointerEnterEvents : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Events")]
        public UnityEvent enterEvent;
        public UnityEvent exitEvent;

        public void OnPointerEnter (PointerEventData eventData)
        {
            enterEvent.Invoke();
        }

        public void OnPointerExit (PointerEventData eventData)
        {
            exitEvent.Invoke();
        }
    }
}
