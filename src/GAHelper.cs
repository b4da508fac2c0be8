using System.Text;

/// <summary>
/// Helpers for GameAnalytics event ids.
/// </summary>
public static class GAHelper
{
    /// <summary>
    /// GameAnalytics rejects an event id part longer than this.
    /// </summary>
    private const int maxPartLength = 64;

    /// <summary>
    /// Makes text usable as one part of a design event id: every character outside
    /// A-Z a-z 0-9 space - _ . ( ) ! ? (the part separator ':' included) becomes '_', and the result
    /// is cut to 64 characters. Null or empty text gives "NULL", since an empty part is rejected.
    /// </summary>
    public static string SafeArg(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return "NULL";
        }

        StringBuilder safe = new StringBuilder(System.Math.Min(s.Length, maxPartLength));
        for (int i = 0; i < s.Length && safe.Length < maxPartLength; i++)
        {
            char c = s[i];
            bool allowed = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')
                || c == ' ' || c == '-' || c == '_' || c == '.' || c == '(' || c == ')' || c == '!' || c == '?';
            safe.Append(allowed ? c : '_');
        }
        return safe.ToString();
    }
}
