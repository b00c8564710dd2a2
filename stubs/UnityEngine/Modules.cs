// Stand-in for the Unity engine modules: UI graphics, audio mixer, splash screen and analytics (plain re-implementation for running the game's scripts without Unity).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>The base of everything the UI draws; here nothing is drawn, the values are kept.</summary>
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual void SetMaterialDirty() { }

        public virtual void SetVerticesDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value;
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>How much of the image is shown, 0..1.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    /// <summary>The mesh a graphic builds; nothing is drawn here, so it holds no vertices.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    /// <summary>Lets taps reach the UI under its canvas while it is enabled.</summary>
    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset with named float parameters (volumes in dB).</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer() { }

        /// <summary>Reads a parameter; false and 0 when no parameter has that name.</summary>
        public bool GetFloat(string name, out float value)
        {
            if (name != null && parameters.TryGetValue(name, out value))
            {
                return true;
            }
            value = 0f;
            return false;
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        /// <summary>There is no splash screen here, so it has always finished.</summary>
        public static bool isFinished => true;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>Analytics events are written to the log, one line each.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string pairs = eventData == null
                ? ""
                : string.Join(", ", eventData.Select(pair => pair.Key + "=" + Format(pair.Value)));
            Debug.Log("Analytics: " + customEventName + (pairs.Length > 0 ? " " + pairs : ""));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log("Analytics: transaction productId=" + productId + ", amount=" + Format(amount) + ", currency=" + currency);
            return AnalyticsResult.Ok;
        }

        private static string Format(object value) => value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
