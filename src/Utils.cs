using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public static class Utils
{
    public static string GetFormattedCurrency(long amount)
    {
        return amount.ToString("£#,##0;-£#,##0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes a list kept with the save as name.txt in DataManager's current folder.
    /// </summary>
    internal static void SaveList<T>(List<T> list, string name)
    {
        DataManager.Instance.SaveClassObjectList(list, name, success => { });
    }

    /// <summary>
    /// Reads a list that SaveList wrote: a missing file gives an empty list, an unreadable one throws.
    /// </summary>
    internal static List<T> LoadList<T>(string name)
    {
        string path = DataManager.Instance.GlobalFilePath + name + ".txt";
        if (!File.Exists(path))
        {
            return new List<T>();
        }
        return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path)) ?? throw new InvalidDataException(name + ".txt is empty");
    }
}
