// Stand-in for the publisher's Davinci connector (DavinciConnector): events with their tracked
// key/value pairs, written to the log, and the commerce product types.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DavinciConnector
{
    public enum DavinciEventType { AppStart }

    public class DavinciEvents
    {
        public void LogEvent(DavinciEventType eventType, string value1, string value2, string value3)
        {
            var values = new List<string>();
            foreach (var v in new[] { value1, value2, value3 })
                if (!string.IsNullOrEmpty(v)) values.Add(v);
            Debug.Log("Davinci: " + eventType + (values.Count > 0 ? " " + string.Join(" ", values) : ""));
        }

        public void LogCustomEvent(string eventName, TrackVars vars)
        {
            Debug.Log("Davinci: " + eventName + (vars.Count > 0 ? " " + vars : ""));
        }
    }

    public class TrackVars
    {
        private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

        private TrackVars() { }
        public static TrackVars Create() => new TrackVars();

        public int Count => pairs.Count;

        public void Add(string key, string value) => pairs.Add(new KeyValuePair<string, string>(key, value));
        public void Add(string key, double value) => Add(key, value.ToString("R", CultureInfo.InvariantCulture));
        public void Add(string key, bool value) => Add(key, value ? "true" : "false");

        /// <summary>The pairs as key=value, separated by spaces.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var p in pairs) parts.Add(p.Key + "=" + p.Value);
            return string.Join(" ", parts);
        }
    }

    public class CommerceProduct
    {
        public string foreignId;
    }

    public class CommerceDetails
    {
        public List<CommerceProduct> products = new List<CommerceProduct>();
    }
}
