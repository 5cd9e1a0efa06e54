using System.Collections.Generic;

/// <summary>
/// The game's texts by id, read from the text table.
/// </summary>
public class Language
{
    private static Language _instance;
    public static Language instance { get { return _instance ?? (_instance = new Language()); } }

    private Dictionary<int, string> _texts = new Dictionary<int, string>();

    private Language()
    {
        foreach (string[] row in ConfigTable.Rows("language"))
        {
            _texts[int.Parse(row[0])] = row[1];
        }
    }

    public string GetText(int id)
    {
        return _texts[id];
    }
}
