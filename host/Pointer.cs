using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Typed fingers sent the way Unity's EventSystem sends touches, typed clicks, and `show`.
/// </summary>
public static class Pointer
{
    class Finger
    {
        public Vector2 Position;
        public GameObject Press;
        public GameObject Drag;
        public bool Dragging;
        public bool EligibleForClick = true;
    }

    static readonly List<Finger> Fingers = new List<Finger>();

    public static void Down(Vector2 p)
    {
        var f = new Finger { Position = p };
        Fingers.Add(f);
        Input.SetPointersDown(Fingers.Count);
        GameObject hit = HitAt(p);
        // As in Unity, a Selectable takes the press itself; a click handler takes it when no one
        // else does.
        f.Press = Nearest(hit, c => c is IPointerDownHandler || c is Selectable) ?? Nearest(hit, IsClick);
        f.Drag = Nearest(hit, c => c is IDragHandler);
        Send<IPointerDownHandler>(f.Press, f, Vector2.zero, (h, e) => h.OnPointerDown(e));
    }

    /// <summary>The last finger down, moved to p; null (and said) when no finger is down.</summary>
    static Finger Move(Vector2 p, out Vector2 delta)
    {
        delta = Vector2.zero;
        if (Fingers.Count == 0)
        {
            Console.WriteLine("no finger is down");
            return null;
        }
        Finger f = Fingers[Fingers.Count - 1];
        delta = p - f.Position;
        f.Position = p;
        return f;
    }

    public static void Drag(Vector2 p)
    {
        Finger f = Move(p, out Vector2 delta);
        if (f == null || f.Drag == null)
        {
            return;
        }
        if (!f.Dragging)
        {
            f.Dragging = true;
            Send<IBeginDragHandler>(f.Drag, f, delta, (h, e) => h.OnBeginDrag(e));
            // A drag taken by another object than the pressed one ends the press: no click.
            if (f.Press != f.Drag)
            {
                Send<IPointerUpHandler>(f.Press, f, delta, (h, e) => h.OnPointerUp(e));
                f.Press = null;
                f.EligibleForClick = false;
            }
        }
        Send<IDragHandler>(f.Drag, f, delta, (h, e) => h.OnDrag(e));
    }

    public static void Up(Vector2 p)
    {
        Finger f = Move(p, out Vector2 delta);
        if (f == null)
        {
            return;
        }
        // The lifted finger still counts while its up is sent, as a touch that ends this frame.
        Send<IPointerUpHandler>(f.Press, f, delta, (h, e) => h.OnPointerUp(e));
        if (f.EligibleForClick && f.Press != null && Nearest(HitAt(p), IsClick) == f.Press)
        {
            Activate(f.Press, f);
        }
        if (f.Dragging)
        {
            Send<IEndDragHandler>(f.Drag, f, delta, (h, e) => h.OnEndDrag(e));
        }
        Fingers.RemoveAt(Fingers.Count - 1);
        Input.SetPointersDown(Fingers.Count);
    }

    /// <summary>
    /// The on-screen, interactable Button or Toggle named LABEL or showing it; the topmost wins.
    /// </summary>
    public static void Click(string label)
    {
        Selectable found = null;
        foreach (Transform t in Objects())
        {
            Selectable s = (Selectable)t.GetComponent<Button>() ?? t.GetComponent<Toggle>();
            if (s != null && s.enabled && s.interactable && OnScreen(t) && (Same(t.name, label) || Same(LabelOf(s)?.text, label)))
            {
                found = s;
            }
        }
        if (found == null)
        {
            Console.WriteLine("no button or toggle: " + label);
        }
        else if (found is Button b)
        {
            b.onClick.Invoke();
        }
        else
        {
            ((Toggle)found).isOn = !((Toggle)found).isOn;
        }
    }

    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        var labels = new HashSet<Text>();
        foreach (Transform t in Objects())
        {
            if (!OnScreen(t))
            {
                continue;
            }
            var button = t.GetComponent<Button>();
            var toggle = t.GetComponent<Toggle>();
            var text = t.GetComponent<Text>();
            if (button != null && button.enabled)
            {
                Console.WriteLine("[" + Label(button, labels) + "]");
            }
            else if (toggle != null && toggle.enabled)
            {
                Console.WriteLine((toggle.isOn ? "[x] " : "[ ] ") + Label(toggle, labels));
            }
            else if (text != null && text.enabled && !labels.Contains(text) && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine(text.text);
            }
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            // Rounded first, and + 0 so that a tiny negative prints as 0.00, not -0.00.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player ({0:0.00}, {1:0.00})", Math.Round(p.x, 2) + 0.0, Math.Round(p.y, 2) + 0.0));
        }
    }

    static string Label(Selectable s, HashSet<Text> labels)
    {
        Text text = LabelOf(s);
        if (text == null || string.IsNullOrEmpty(text.text))
        {
            return s.name;
        }
        labels.Add(text);
        return text.text;
    }

    static Text LabelOf(Selectable s)
    {
        return s.GetComponentInChildren<Text>();
    }

    static bool Same(string a, string b)
    {
        return a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Active objects in hierarchy order: later ones are drawn on top.</summary>
    static Transform[] Objects()
    {
        return Object.FindObjectsOfType<Transform>();
    }

    static bool IsClick(Component c)
    {
        return c is IPointerClickHandler || c is Button || c is Toggle;
    }

    static bool IsHandler(Component c)
    {
        return c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler || c is IDragHandler
            || c is IBeginDragHandler || c is IEndDragHandler;
    }

    /// <summary>The topmost UI object under the point that a ray hits: a Graphic or a handler.</summary>
    static GameObject HitAt(Vector2 p)
    {
        GameObject top = null;
        foreach (Transform t in Objects())
        {
            if (t is RectTransform rt && Contains(rt, p) && Array.Exists(t.GetComponents<Component>(), c => (c is Graphic g && g.enabled) || IsHandler(c)))
            {
                top = t.gameObject;
            }
        }
        return top;
    }

    static GameObject Nearest(GameObject from, Predicate<Component> wanted)
    {
        for (Transform t = from != null ? from.transform : null; t != null; t = t.parent)
        {
            if (Array.Exists(t.GetComponents<Component>(), wanted))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static void Send<T>(GameObject target, Finger f, Vector2 delta, Action<T, PointerEventData> call) where T : class
    {
        if (target == null)
        {
            return;
        }
        foreach (Component c in target.GetComponents<Component>())
        {
            if (c is T handler && !(c is Behaviour b && !b.enabled))
            {
                call(handler, Event(f, delta));
            }
        }
    }

    /// <summary>A click: click handlers get it; a Button or Toggle without one acts as Unity's does.</summary>
    static void Activate(GameObject target, Finger f)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            if (c is IPointerClickHandler h)
            {
                h.OnPointerClick(Event(f, Vector2.zero));
            }
            else if (c is Button b && b.enabled && b.interactable)
            {
                b.onClick.Invoke();
            }
            else if (c is Toggle t && t.enabled && t.interactable)
            {
                t.isOn = !t.isOn;
            }
        }
    }

    static PointerEventData Event(Finger f, Vector2 delta)
    {
        return new PointerEventData(null) { position = f.Position, delta = delta };
    }

    static Vector2 Size(RectTransform rt)
    {
        Vector3 s = rt.lossyScale;
        return new Vector2(rt.sizeDelta.x * s.x, rt.sizeDelta.y * s.y);
    }

    static bool Contains(RectTransform rt, Vector2 p)
    {
        Vector2 size = Size(rt);
        Vector3 c = rt.position;
        return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
    }

    /// <summary>UI objects whose rectangle meets the 1920 x 1080 screen; other objects always.</summary>
    static bool OnScreen(Transform t)
    {
        if (!(t is RectTransform rt))
        {
            return true;
        }
        Vector2 size = Size(rt);
        Vector3 c = rt.position;
        return c.x + size.x / 2 >= 0 && c.x - size.x / 2 <= Screen.width && c.y + size.y / 2 >= 0 && c.y - size.y / 2 <= Screen.height;
    }
}
