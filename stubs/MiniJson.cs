// Stand-in for the MiniJSON plugin, handing on to System.Text.Json (the host engine is not rebuilt here).
using System;
using System.Linq;
using System.Text.Json;

namespace MiniJSON;

public static class Json
{
    public static object Deserialize(string json)
    {
        try
        {
            using (var doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }
        catch (Exception)
        {
            return null;
        }
    }

    static object Convert(JsonElement e) => e.ValueKind switch
    {
        JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
        JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
        JsonValueKind.String => e.GetString(),
        JsonValueKind.Number => e.TryGetInt64(out var l) ? (object)l : e.GetDouble(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        _ => null
    };
}
