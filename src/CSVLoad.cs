using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's CSV tables; files[7] is the mountain table, which Mountain parses into
/// mountain2.
/// </summary>
public class CSVLoad : MonoBehaviour
{
    public static CSVLoad instance;
    public TextAsset[] files;
    public List<Dictionary<string, string>> mountain2;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The first line names the columns; each following non-empty line becomes one dictionary keyed
    /// by those names. A short row leaves its missing columns out.
    /// </summary>
    public static List<Dictionary<string, string>> ParseCsv(string text)
    {
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        string[] lines = text.Replace("\r", string.Empty).Split('\n');
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i]))
                continue;
            string[] cells = lines[i].Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < header.Length && j < cells.Length; j++)
            {
                row[header[j]] = cells[j];
            }
            rows.Add(row);
        }
        return rows;
    }
}
