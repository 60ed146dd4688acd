using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Indented JSON for logs and debug panels, and a null-safe ForEach.
/// </summary>
public static class PrettyJson
{
    private const string Indent = "  ";

    /// <summary>
    /// Indents a JSON text, one member or element a line, leaving strings and numbers as
    /// written. Null, empty or text that is not JSON comes back unchanged; it never throws.
    /// </summary>
    public static string FormatJson(string json)
    {
        if (string.IsNullOrEmpty(json) || !IsJson(json))
            return json;

        var sb = new StringBuilder();
        int level = 0;
        bool inString = false;
        bool escaped = false;

        for (int i = 0; i < json.Length; i++)
        {
            char ch = json[i];
            if (inString)
            {
                sb.Append(ch);
                if (escaped)
                    escaped = false;
                else if (ch == '\\')
                    escaped = true;
                else if (ch == '"')
                    inString = false;
                continue;
            }

            switch (ch)
            {
                case '"':
                    inString = true;
                    sb.Append(ch);
                    break;
                case '{':
                case '[':
                    sb.Append(ch);
                    int next = NextNonWhiteSpace(json, i + 1);
                    if (next < json.Length && (json[next] == '}' || json[next] == ']'))
                    {
                        // Empty object or array stays on one line: {} or [].
                        sb.Append(json[next]);
                        i = next;
                    }
                    else
                    {
                        level++;
                        NewLine(sb, level);
                    }
                    break;
                case '}':
                case ']':
                    level = Math.Max(0, level - 1);
                    NewLine(sb, level);
                    sb.Append(ch);
                    break;
                case ',':
                    sb.Append(ch);
                    NewLine(sb, level);
                    break;
                case ':':
                    sb.Append(": ");
                    break;
                default:
                    if (!char.IsWhiteSpace(ch))
                        sb.Append(ch);
                    break;
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Calls action for each item. A null sequence or action does nothing.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        if (source == null || action == null)
            return;
        foreach (var item in source)
        {
            action(item);
        }
    }

    private static bool IsJson(string json)
    {
        try
        {
            var reader = new JsonReader(json);
            reader.AllowComments = false;
            reader.AllowSingleQuotedStrings = false;
            int tokens = 0;
            while (reader.Read())
                tokens++;
            return tokens > 0;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static int NextNonWhiteSpace(string text, int from)
    {
        while (from < text.Length && char.IsWhiteSpace(text[from]))
            from++;
        return from;
    }

    private static void NewLine(StringBuilder sb, int level)
    {
        sb.Append('\n');
        for (int i = 0; i < level; i++)
            sb.Append(Indent);
    }
}
