// Stand-in for the Unity engine's input module (EventSystems pointer delivery, not available here): the host hands it clicks, presses and drags.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Sends pointer events as Unity's input module does: a handler is looked up on the object and then its parents
    // (the nearest object with an active, enabled component of that interface), and every such component there gets it.
    // An exception in a handler is logged, as Unity does, and the delivery goes on.
    public static class StandInPointer
    {
        static PointerEventData pressed;

        // A tap on target: PointerDown, PointerUp, then PointerClick on the nearest click handler. Input is left alone;
        // the event's position is the target's.
        public static bool Click(GameObject target)
        {
            Vector2 pos = target != null ? (Vector2)target.transform.position : Vector2.zero;
            bool handled = SendDown(target, pos);
            return SendUp(target, pos) || handled;
        }

        // Press at screenPos (Input: mouse moved there, left button down), PointerDown to the handler at or above target.
        public static bool Down(GameObject target, Vector2 screenPos)
        {
            InputHost.SetMouse(screenPos);
            InputHost.Press(0);
            return SendDown(target, screenPos);
        }

        // Release at screenPos (Input: left button up): PointerUp to the pressed object, and a click when the click
        // handler at or above target is the pressed one.
        public static bool Up(GameObject target, Vector2 screenPos)
        {
            InputHost.SetMouse(screenPos);
            InputHost.Release(0);
            return SendUp(target, screenPos);
        }

        // Press on from at fromScreen, move to toScreen in steps, release there. Input.mousePosition and the left button
        // are set before each phase, then stepFrame (may be null; e.g. Host.Frame) runs, then that phase's events:
        // press: PointerDown; each step: BeginDrag (first step only) and Drag to the drag handler at or above from;
        // release: PointerUp, Drop on the handler at or above to (when given), EndDrag. stepFrame runs steps + 2 times.
        public static bool Drag(GameObject from, Vector2 fromScreen, Vector2 toScreen, int steps, Action stepFrame, GameObject to = null)
        {
            if (steps < 1) steps = 1;
            InputHost.SetMouse(fromScreen);
            InputHost.Press(0);
            stepFrame?.Invoke();
            bool handled = SendDown(from, fromScreen);
            var e = pressed;
            pressed = null;
            e.pointerDrag = GetEventHandler<IDragHandler>(from);

            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(fromScreen, toScreen, (float)i / steps);
                InputHost.SetMouse(p);
                stepFrame?.Invoke();
                e.delta = p - e.position;
                e.position = p;
                e.pointerCurrentRaycast = Raycast(i == steps ? to : from, p);
                if (e.pointerDrag == null) continue;
                if (!e.dragging)
                {
                    e.eligibleForClick = false;
                    handled |= Execute<IBeginDragHandler>(e.pointerDrag, e, (h, d) => h.OnBeginDrag(d));
                    e.dragging = true;
                }
                handled |= Execute<IDragHandler>(e.pointerDrag, e, (h, d) => h.OnDrag(d));
            }

            InputHost.Release(0);
            stepFrame?.Invoke();
            e.delta = Vector2.zero;
            handled |= Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
            if (e.dragging && to != null)
                handled |= ExecuteHierarchy<IDropHandler>(to, e, (h, d) => h.OnDrop(d)) != null;
            if (e.dragging)
                handled |= Execute<IEndDragHandler>(e.pointerDrag, e, (h, d) => h.OnEndDrag(d));
            e.dragging = false;
            e.pointerDrag = null;
            e.pointerPress = null;
            return handled;
        }

        static bool SendDown(GameObject target, Vector2 screenPos)
        {
            var e = NewEvent(target, screenPos);
            e.pressPosition = screenPos;
            e.pointerPressRaycast = e.pointerCurrentRaycast;
            e.eligibleForClick = true;
            e.rawPointerPress = target;
            var downGo = ExecuteHierarchy<IPointerDownHandler>(target, e, (h, d) => h.OnPointerDown(d));
            e.pointerPress = downGo ?? GetEventHandler<IPointerClickHandler>(target);
            pressed = e;
            return downGo != null;
        }

        static bool SendUp(GameObject target, Vector2 screenPos)
        {
            var e = pressed ?? NewEvent(target, screenPos);
            pressed = null;
            e.delta = screenPos - e.position;
            e.position = screenPos;
            e.pointerCurrentRaycast = Raycast(target, screenPos);
            bool handled = Execute<IPointerUpHandler>(e.pointerPress, e, (h, d) => h.OnPointerUp(d));
            var clickGo = GetEventHandler<IPointerClickHandler>(target);
            if (clickGo != null && clickGo == e.pointerPress && e.eligibleForClick)
            {
                e.clickCount = 1;
                handled |= Execute<IPointerClickHandler>(clickGo, e, (h, d) => h.OnPointerClick(d));
            }
            e.eligibleForClick = false;
            e.pointerPress = null;
            e.rawPointerPress = null;
            return handled;
        }

        // Types text into the InputField on target or its nearest parent, as a user would: selects it, sets the text
        // (onValueChanged fires on a change), then ends the edit (onEndEdit). False when there is none or it isn't interactable.
        public static bool Type(GameObject target, string text)
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    if (!(c is InputField field)) continue;
                    if (!field.isActiveAndEnabled || !field.IsInteractable()) return false;
                    if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(field.gameObject);
                    field.text = text;
                    field.onEndEdit.Invoke(field.text);
                    return true;
                }
            }
            return false;
        }

        static PointerEventData NewEvent(GameObject target, Vector2 screenPos)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = screenPos,
                button = PointerEventData.InputButton.Left,
                pointerCurrentRaycast = Raycast(target, screenPos),
                pointerEnter = target,
            };
        }

        static RaycastResult Raycast(GameObject target, Vector2 screenPos)
        {
            if (target == null) return new RaycastResult { screenPosition = screenPos };
            return new RaycastResult { gameObject = target, screenPosition = screenPos, worldPosition = target.transform.position };
        }

        // The component is live: Behaviours must be active and enabled, others need an active object.
        static bool Receives<T>(Component c)
        {
            if (c == null || !(c is T)) return false;
            if (!c.gameObject.activeInHierarchy) return false;
            if (c is Behaviour b && !b.enabled) return false;
            return true;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go == null) return list;
            foreach (var c in go.GetComponents<Component>())
                if (Receives<T>(c)) list.Add((T)(object)c);
            return list;
        }

        // Like Unity's ExecuteEvents.GetEventHandler: the object itself or its nearest parent that can take T.
        public static GameObject GetEventHandler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static bool Execute<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (var h in Handlers<T>(go))
            {
                // A Selectable that is not interactable gets the click but does nothing with it.
                handled |= !(typeof(T) == typeof(IPointerClickHandler) && h is Selectable s && !s.IsInteractable());
                try { call(h, e); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            return handled;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(go);
            if (handler != null) Execute(handler, e, call);
            return handler;
        }
    }
}
