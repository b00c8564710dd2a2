// Stand-in for SimpleJSON (JSONNode, JSONClass): a JSON object with string values by key,
// handing on to Newtonsoft.Json (a JObject inside).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public abstract class JSONNode
{
    public abstract string this[string key] { get; set; }
}

public class JSONClass : JSONNode
{
    private readonly JObject obj = new JObject();

    public override string this[string key]
    {
        get => obj.TryGetValue(key, out var token) ? (string)token : null;
        set => obj[key] = value;
    }

    /// <summary>The object as compact JSON text.</summary>
    public override string ToString() => obj.ToString(Formatting.None);
}
