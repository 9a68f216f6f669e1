// A stand-in for the Unity engine, not Unity: the UI holders (Image, Text, Slider) and TextMesh
// Pro's dropdown.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float maxValue = 1;
        float current;

        public float value
        {
            get => current;
            // There is no minValue here, so the value is clamped to 0..maxValue, while Unity
            // clamps it to minValue..maxValue.
            set => current = Math.Clamp(value, 0, maxValue);
        }
    }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.Component
    {
        public List<string> options = new List<string>();
        public int value;
        public string shown;

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> added) => options.AddRange(added);
        public void RefreshShownValue() => shown = options.ElementAtOrDefault(value);
    }
}
