// Stand-in for Unity's UI input (the event system's pointer module): the host's click, hover, leave, set and screen commands on UI objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        static GameObject uiHovered;   // the UI object the pointer is on (its parents are hovered too)

        /// Pointer down, up and click on go's UI handlers, bubbling up as Unity's ExecuteEvents does. False if it has none.
        public static bool Click(GameObject go)
        {
            if (UIHandlerObject<IPointerDownHandler>(go) == null && UIHandlerObject<IPointerUpHandler>(go) == null && UIHandlerObject<IPointerClickHandler>(go) == null)
                return false;
            if (RaycastBlocked(go)) { Console.WriteLine("[host] " + PathOf(go) + " does not take the pointer"); return true; }
            var data = new PointerEventData(EventSystem.current) { pointerEnter = go };

            GameObject pressed = UIHandlerObject<IPointerDownHandler>(go);
            if (pressed != null) SendUI<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            GameObject clicked = UIHandlerObject<IPointerClickHandler>(go);
            if (pressed == null) pressed = clicked;
            data.pointerPress = pressed;

            if (pressed != null) SendUI<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (clicked != null && clicked == UIHandlerObject<IPointerClickHandler>(go)) SendUI<IPointerClickHandler>(clicked, h => h.OnPointerClick(data));
            return true;
        }

        /// The pointer moves onto go: exit for the objects it leaves, enter for go and its parents not already under it. False if none of them handles either.
        public static bool Hover(GameObject go)
        {
            List<GameObject> chain = Chain(go);
            if (!HasUIHandler<IPointerEnterHandler, IPointerExitHandler>(chain)) return false;
            if (RaycastBlocked(go)) { MovePointer(null); Console.WriteLine("[host] " + PathOf(go) + " does not take the pointer"); return true; }
            MovePointer(go);
            return true;
        }

        /// The pointer leaves the UI: exit for everything it was on (go and its parents if it was on nothing). False if none of them handles it.
        public static bool Leave(GameObject go)
        {
            List<GameObject> chain = Chain(go);
            bool handled = HasUIHandler<IPointerEnterHandler, IPointerExitHandler>(chain);
            if (uiHovered != null) MovePointer(null);
            else if (handled)
            {
                var data = new PointerEventData(EventSystem.current) { pointerEnter = go };
                foreach (GameObject o in chain) SendUI<IPointerExitHandler>(o, h => h.OnPointerExit(data));
            }
            return handled;
        }

        /// Sets a Slider (number), Toggle (true/false/1/0) or TMP_Dropdown (index); its onValueChanged fires on a change.
        public static void SetValue(GameObject go, string value)
        {
            value = value.Trim();
            Slider slider = go.GetComponent<Slider>();
            Toggle toggle = go.GetComponent<Toggle>();
            TMP_Dropdown dropdown = go.GetComponent<TMP_Dropdown>();
            if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) slider.value = f;
            else if (toggle != null && (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase))) toggle.isOn = true;
            else if (toggle != null && (value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase))) toggle.isOn = false;
            else if (dropdown != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) dropdown.value = i;
            else Console.WriteLine("[host] cannot set " + PathOf(go) + " to " + value);
        }

        /// Every active text as `path: text` (line breaks as \n), in hierarchy order, then `scene: <name>`.
        public static void PrintScreen()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent != null) continue;
                foreach (GameObject o in Tree(go))
                {
                    if (!o.activeInHierarchy) continue;
                    foreach (TMP_Text text in o.GetComponents<TMP_Text>())
                        if (text.enabled) Console.WriteLine(PathOf(o) + ": " + text.text.Replace("\r", "").Replace("\n", "\\n"));
                }
            }
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }

        // go and its parents, go first.
        static List<GameObject> Chain(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        // The components of go that take events of type T now (as Unity: behaviours only when active and enabled).
        static List<T> UIHandlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null) return list;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T t && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(t);
            return list;
        }

        // The first of go and its parents that has a handler of type T (ExecuteEvents.GetEventHandler).
        static GameObject UIHandlerObject<T>(GameObject go) where T : class
        {
            foreach (GameObject o in Chain(go)) if (UIHandlers<T>(o).Count > 0) return o;
            return null;
        }

        static bool HasUIHandler<T1, T2>(List<GameObject> chain) where T1 : class where T2 : class
        {
            foreach (GameObject o in chain) if (UIHandlers<T1>(o).Count > 0 || UIHandlers<T2>(o).Count > 0) return true;
            return false;
        }

        static void SendUI<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (T h in UIHandlers<T>(go)) Call(() => call(h));
        }

        // A CanvasGroup above that stops raycasts hides the object from the pointer.
        static bool RaycastBlocked(GameObject go)
        {
            foreach (GameObject o in Chain(go))
            {
                CanvasGroup group = o.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.blocksRaycasts) return true;
                if (group.ignoreParentGroups) break;
            }
            return false;
        }

        // Unity's enter/exit rule: exit from the old object up to the common parent, enter from the new one up to it.
        static void MovePointer(GameObject target)
        {
            GameObject old = uiHovered;
            uiHovered = target;
            List<GameObject> oldChain = old != null ? Chain(old) : new List<GameObject>();
            List<GameObject> newChain = Chain(target);
            var data = new PointerEventData(EventSystem.current) { pointerEnter = old };
            foreach (GameObject o in oldChain)
                if (!newChain.Contains(o)) SendUI<IPointerExitHandler>(o, h => h.OnPointerExit(data));
            data.pointerEnter = target;
            foreach (GameObject o in newChain)
                if (!oldChain.Contains(o)) SendUI<IPointerEnterHandler>(o, h => h.OnPointerEnter(data));
        }
    }
}
