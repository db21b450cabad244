// Stand-in for the engine's UI package, TextMesh Pro and Cinemachine, as far as the game calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg) => listeners.ForEach(l => l(arg));
    }
}

namespace UnityEngine.UI
{
    // Anything drawn on a canvas: a colour and a RectTransform.
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        internal string Alpha => "alpha " + color.a.ToString("0.####", CultureInfo.InvariantCulture);
    }

    public class Image : Graphic
    {
        internal override string Show() => "image " + Alpha;
    }

    public class Text : Graphic
    {
        public string text = "";

        internal override string Show() => "text \"" + text + "\" " + Alpha;
    }

    public class Slider : Behaviour
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // The range here is fixed at 0 to 1, whereas Unity's Slider clamps to its minValue
                // and maxValue, which default to 0 and 1.
                float v = Mathf.Clamp01(value);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        internal override string Show() => "slider " + current.ToString(CultureInfo.InvariantCulture);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";

        internal override string Show() => "text \"" + text + "\" " + Alpha;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace Cinemachine
{
    // The live camera is the one of highest priority.
    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority;

        internal override string Show() => "priority " + Priority;
    }
}
