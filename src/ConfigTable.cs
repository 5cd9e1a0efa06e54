using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a tab-separated table from Resources, without its header line.
/// </summary>
public static class ConfigTable
{
    public static List<string[]> Rows(string name)
    {
        List<string[]> rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(name).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                rows.Add(lines[i].TrimEnd('\r').Split('\t'));
            }
        }
        return rows;
    }
}
