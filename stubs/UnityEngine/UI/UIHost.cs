// Host-facing helper of the UI stand-in (not a Unity API): does what a user's tap or entry does on a UI object.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class UIHost
    {
        // A tap: pointer down, up and click go to the nearest object at or above go that handles
        // each, as Unity's event system sends them. True when a handler received the click (or, with
        // no click handler, the press), and the control taken is interactable.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = go.transform.position;
            data.pressPosition = data.position;
            data.clickCount = 1;
            bool pressed = false;
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go))
            {
                h.OnPointerDown(data);
                pressed = true;
            }
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go))
            {
                h.OnPointerUp(data);
            }
            List<IPointerClickHandler> clicks = Handlers<IPointerClickHandler>(go);
            if (clicks.Count == 0)
            {
                return pressed;
            }
            bool handled = false;
            foreach (IPointerClickHandler h in clicks)
            {
                Selectable s = h as Selectable;
                handled |= s == null || (s.IsActive() && s.IsInteractable());
                h.OnPointerClick(data);
            }
            return handled;
        }

        private static readonly Dictionary<GameObject, PointerEventData> touches = new Dictionary<GameObject, PointerEventData>();

        // A held touch: the first call presses at go's centre, each call drags to centre + offset;
        // a zero offset lifts it (pointer up, end drag). False when go handles no drag.
        public static bool Drag(GameObject go, Vector2 offset)
        {
            if (go == null || !go.activeInHierarchy || Handlers<IDragHandler>(go).Count == 0)
            {
                return false;
            }
            PointerEventData data;
            if (!touches.TryGetValue(go, out data))
            {
                if (offset == Vector2.zero)
                {
                    return true;
                }
                data = new PointerEventData(EventSystem.current);
                data.position = go.transform.position;
                data.pressPosition = data.position;
                touches[go] = data;
                foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go))
                {
                    h.OnPointerDown(data);
                }
            }
            Vector2 to = data.pressPosition + offset;
            data.delta = to - data.position;
            data.position = to;
            if (offset == Vector2.zero)
            {
                touches.Remove(go);
                foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go))
                {
                    h.OnPointerUp(data);
                }
                foreach (IEndDragHandler h in Handlers<IEndDragHandler>(go))
                {
                    h.OnEndDrag(data);
                }
                return true;
            }
            foreach (IDragHandler h in Handlers<IDragHandler>(go))
            {
                h.OnDrag(data);
            }
            return true;
        }

        // A user's entry on a Slider, Scrollbar, InputField (typed character by character, then
        // ended), Dropdown (index or option text) or Toggle; false when go has none of them, it is
        // inactive or not interactable, or the value does not parse.
        public static bool SetValue(GameObject go, string value)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Selectable s = go.GetComponent<Selectable>();
            if (s == null || !s.IsActive() || !s.IsInteractable())
            {
                return false;
            }
            float f;
            if (s is Slider || s is Scrollbar)
            {
                if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    return false;
                }
                if (s is Slider)
                {
                    ((Slider)s).value = f;
                }
                else
                {
                    ((Scrollbar)s).value = f;
                }
                return true;
            }
            if (s is InputField)
            {
                Type((InputField)s, value ?? string.Empty);
                return true;
            }
            if (s is Dropdown)
            {
                Dropdown d = (Dropdown)s;
                int index;
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                {
                    index = d.options.FindIndex(o => o.text == value);
                }
                if (index < 0 || index >= d.options.Count)
                {
                    return false;
                }
                d.value = index;
                return true;
            }
            if (s is Toggle)
            {
                string v = (value ?? string.Empty).Trim().ToLowerInvariant();
                bool on = v == "true" || v == "on" || v == "1";
                if (!on && v != "false" && v != "off" && v != "0")
                {
                    return false;
                }
                ((Toggle)s).isOn = on;
                return true;
            }
            return false;
        }

        // Clears the field, then types each character.
        private static void Type(InputField field, string value)
        {
            field.text = string.Empty;
            foreach (char c in value)
            {
                field.text = field.text + c;
            }
        }

        // The enabled components implementing T on the nearest object at or above go that has any.
        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> found = new List<T>();
            for (Transform t = go.transform; t != null && found.Count == 0; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled))
                    {
                        found.Add(c as T);
                    }
                }
            }
            return found;
        }
    }
}
