// Stand-in for UnityEngine.UI (uGUI), CanvasGroup and the immediate-mode GUI.Button; Unity is not
// available here. The widgets keep the state the scripts set and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        /// <summary>No sizes are kept, so there is nothing to fit.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;

        /// <summary>The button's target graphic: the Image on the same object.</summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>GUI.Button answers true during the OnGUI pass after the host tapped that label.</summary>
    public class GUI
    {
        private static readonly HashSet<string> taps = new HashSet<string>();

        static GUI()
        {
            Engine.Resetting += EndPass;
        }

        public static bool Button(Rect position, string text)
        {
            return taps.Contains(text);
        }

        /// <summary>For the host: taps the GUI button with this label in the coming OnGUI pass.</summary>
        public static void Tap(string label)
        {
            taps.Add(label);
        }

        /// <summary>The core calls this after each OnGUI pass.</summary>
        internal static void EndPass()
        {
            taps.Clear();
        }
    }
}
