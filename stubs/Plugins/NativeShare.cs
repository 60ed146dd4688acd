// Stands in for the native share plug-in (NativeShare): Share hands a text and files to the device's share
// sheet; here the sheet only records what it was given (Shared, oldest first) and logs it.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    /// <summary>Everything handed to the share sheet so far.</summary>
    public static readonly List<NativeShare> Shared = new List<NativeShare>();

    public string Text { get; private set; }
    public readonly List<string> Files = new List<string>();

    public NativeShare AddFile(string filePath)
    {
        Files.Add(filePath);
        return this;
    }

    public NativeShare SetText(string text)
    {
        Text = text;
        return this;
    }

    public void Share()
    {
        lock (Shared) Shared.Add(this);
        Debug.Log("Share sheet: \"" + Text + "\" " + string.Join(", ", Files));
    }
}
