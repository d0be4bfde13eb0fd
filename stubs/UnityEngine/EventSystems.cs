// Stand-in for UnityEngine.EventSystems: the pointer interfaces, event data, and the event system
// that the host's taps go through (pointer down, up and click sent to the tapped object or the
// nearest parent that handles them). GraphicRaycaster answers the objects under the last tap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Routes the host's taps as pointer events. Pointer sends down, or up then click, to the
    /// nearest object up the parent chain that has an active handler. The raycast calls return the
    /// objects the last tap hit instead of casting rays.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public enum InputButton { Left, Right, Middle }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; } = 1;
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
    }

    public class EventSystem : Behaviour
    {
        static EventSystem fallback;

        public static EventSystem current
        {
            get
            {
                var es = Object.FindObjectOfType<EventSystem>();
                return es != null ? es : fallback ?? (fallback = new EventSystem());
            }
            // The setter ignores its value, unlike Unity's. The getter creates a fallback
            // EventSystem where Unity would give null.
            set { }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        public bool IsPointerOverGameObject() => Engine.lastHit.Count > 0 && Input.GetMouseButton(0);
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
        /// <summary>
        /// The data is ignored and results are appended without clearing the list, unlike Unity,
        /// which clears the list and sorts what every raycaster finds.
        /// </summary>
        public void RaycastAll(PointerEventData data, List<RaycastResult> results) => BaseRaycaster.Hits(results);
    }

    public class StandaloneInputModule : Behaviour { }

    public abstract class BaseRaycaster : Behaviour
    {
        internal static void Hits(List<RaycastResult> results)
        {
            int i = 0;
            foreach (var g in Engine.lastHit)
                if (!Object.IsNull(g) && g.activeInHierarchy) results.Add(new RaycastResult { gameObject = g, index = i++ });
        }

        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) => Hits(resultAppendList);
    }

    public class PhysicsRaycaster : BaseRaycaster { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (var h in target.GetComponents<T>())
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { functor(h, data); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        static void Send<T>(GameObject hit, PointerEventData data, Action<T, PointerEventData> f) where T : IEventSystemHandler
        {
            var target = GetEventHandler<T>(hit);
            if (target != null) Execute<T>(target, data, (h, d) => f(h, (PointerEventData)d));
        }

        // The host's tap: the press half, then the release half with the click.
        internal static void Pointer(GameObject hit, Vector2 screen, bool down)
        {
            var data = new PointerEventData(EventSystem.current)
            {
                position = screen, pressPosition = screen, pointerPress = hit, pointerEnter = hit, rawPointerPress = hit,
                pointerCurrentRaycast = new RaycastResult { gameObject = hit, screenPosition = screen },
            };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            if (down)
            {
                Send<IPointerDownHandler>(hit, data, (h, d) => h.OnPointerDown(d));
                return;
            }
            Send<IPointerUpHandler>(hit, data, (h, d) => h.OnPointerUp(d));
            Send<IPointerClickHandler>(hit, data, (h, d) => h.OnPointerClick(d));
        }
    }
}
