// Stand-in for NGUI's UICamera: the UI camera and its event system, which sends OnHover, OnPress
// and OnClick to the object under the pointer. The host plays the pointer: Hover, Press and Click
// send those events to an object as a touch on its collider would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject hovered, pressed;

        public bool isOverUI { get { return hovered != null || pressed != null; } }
    }

    static readonly MouseOrTouch pointer = new MouseOrTouch();

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera c = FindObjectOfType<UICamera>();
            return c != null ? c.GetComponent<Camera>() : null;
        }
    }

    public static bool isOverUI { get { return pointer.isOverUI; } }

    /// <summary>The host has one pointer, the mouse or the first finger.</summary>
    public static MouseOrTouch GetTouch(int id) { return pointer; }

    public static bool IsPressed(GameObject go) { return go != null && pointer.pressed == go; }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Host side: the pointer enters or leaves the object.</summary>
    public static void Hover(GameObject go, bool isOver)
    {
        pointer.hovered = isOver ? go : null;
        Notify(go, "OnHover", isOver);
    }

    /// <summary>Host side: the pointer goes down on the object, or comes up from it.</summary>
    public static void Press(GameObject go, bool isPressed)
    {
        pointer.pressed = isPressed ? go : null;
        Notify(go, "OnPress", isPressed);
    }

    /// <summary>Host side: a press and release on the object, then the click.</summary>
    public static void Click(GameObject go)
    {
        Press(go, true);
        Press(go, false);
        Notify(go, "OnClick", null);
    }
}
