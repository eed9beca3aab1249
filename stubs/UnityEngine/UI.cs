// Stand-in for the Unity engine's UI (UnityEngine.UI): widgets as plain data; a Button's onClick
// is what the start's `tap` raises, an InputField's text what `type` sets, a ScrollRect pans under `drag`.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : Behaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;
        public bool isOn { get { return on; } set { if (on != value) { on = value; onValueChanged.Invoke(value); } } }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Password }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType;
        public Text textComponent;
        string value = "";
        public string text { get { return value; } set { string v = value ?? ""; if (this.value != v) { this.value = v; if (textComponent != null) textComponent.text = v; onValueChanged.Invoke(v); } } }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which rebuilds the shown label; here the text
        /// setter already writes textComponent.text.
        /// </summary>
        public void ForceLabelUpdate() { }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 position;
        /// <summary>
        /// Private in this stub, unlike Unity's public normalizedPosition. It only stores the value
        /// and raises onValueChanged, moving no content.
        /// </summary>
        Vector2 normalizedPosition { get { return position; } set { if (position != value) { position = value; onValueChanged.Invoke(value); } } }
        public float horizontalNormalizedPosition { get { return position.x; } set { normalizedPosition = new Vector2(value, position.y); } }
        bool dragging;
        float pressX, pressPosition;

        /// <summary>A press on the view (or on what it holds) pans it while held: the pointer's travel over the view's width.</summary>
        internal override void EngineUpdate()
        {
            if (Input.PressedOn(transform)) { dragging = true; pressX = Input.mousePosition.x; pressPosition = position.x; }
            else if (!Input.GetMouseButton(0)) dragging = false;
            else if (dragging) horizontalNormalizedPosition = Mathf.Clamp01(pressPosition + (Input.mousePosition.x - pressX) / ((RectTransform)transform).sizeDelta.x);
        }
    }
}

namespace UnityEngine
{
    // Immediate-mode GUI: nothing is drawn, so a style measures nothing.
    public class GUIContent { public GUIContent(string text) { } }
    public class GUIStyle { public Vector2 CalcSize(GUIContent content) { return Vector2.zero; } }
    public class GUISkin { public GUIStyle GetStyle(string styleName) { return new GUIStyle(); } }
    public static class GUI { public static GUISkin skin = new GUISkin(); }
}
