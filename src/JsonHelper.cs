using System.Collections.Generic;

/// <summary>
/// Type tests on values from MiniJSON.Json.Deserialize, where an array is a List&lt;object&gt; and
/// an object a Dictionary&lt;string, object&gt;.
/// </summary>
public static class JsonHelper
{
    public static bool IsArray(object o)
    {
        return o is List<object>;
    }

    public static bool IsObject(object o)
    {
        return o is Dictionary<string, object>;
    }
}
