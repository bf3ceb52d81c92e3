// Stand-in for Game Data Editor's runtime (GameDataEditor): loads the game data file, kept as JSON in
// Resources/<name>.json beside the program, and reads an item by its key into a data class.
using System;
using System.IO;
using System.Text.Json;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        public static GDEDataDictionary DataDictionary;

        public static bool Init(string dataFilePath)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", dataFilePath + ".json");
            DataDictionary = new GDEDataDictionary(JsonDocument.Parse(File.ReadAllText(path)).RootElement);
            return true;
        }
    }

    public class GDEDataDictionary
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        readonly JsonElement items;

        internal GDEDataDictionary(JsonElement items)
        {
            this.items = items;
        }

        public bool TryGetCustom<T>(string key, out T data)
        {
            bool found = items.TryGetProperty(key, out JsonElement item);
            data = found ? item.Deserialize<T>(options) : default(T);
            return found;
        }
    }
}
