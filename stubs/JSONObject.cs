// Replacement for the JSONObject library that the game reads its config with, handing on to
// System.Text.Json. Text that isn't JSON throws from the constructor.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement value;

    public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement.Clone())
    {
    }

    JSONObject(JsonElement value)
    {
        this.value = value;
    }

    public JSONObject this[string name]
    {
        get { return HasField(name) ? new JSONObject(value.GetProperty(name)) : null; }
    }

    public bool HasField(string name)
    {
        JsonElement field;
        return value.ValueKind == JsonValueKind.Object && value.TryGetProperty(name, out field);
    }

    /// <summary>The value's JSON text: strings keep their quotes.</summary>
    public override string ToString()
    {
        return value.GetRawText();
    }

    /// <summary>Each field's name with its value: a string's text, else its JSON text.</summary>
    public Dictionary<string, string> ToDictionary()
    {
        return value.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
    }
}
