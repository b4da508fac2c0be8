// Stand-in for the GameSparks cloud's data store: records kept as JSON files in a folder on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    /// <summary>
    /// The backend's records, one JSON file each, in a folder per collection ("players", "battles")
    /// under the store's folder. Every read goes to the files, so starts of the game that
    /// share the folder see each other's writes.
    /// </summary>
    public class GSStore
    {
        private readonly string folder;

        public GSStore(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The folder of the store.
        /// </summary>
        public string Folder
        {
            get { return folder; }
        }

        /// <summary>
        /// Every record of the collection.
        /// </summary>
        public List<JObject> All(string collection)
        {
            List<JObject> records = new List<JObject>();
            string path = Path.Combine(folder, collection);
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*.json"))
                {
                    records.Add(Parse(File.ReadAllText(file)));
                }
            }
            return records;
        }

        /// <summary>
        /// The record with this "id", or null.
        /// </summary>
        public JObject Get(string collection, string id)
        {
            string file = Path.Combine(Path.Combine(folder, collection), id + ".json");
            return string.IsNullOrEmpty(id) || !File.Exists(file) ? null : Parse(File.ReadAllText(file));
        }

        /// <summary>
        /// The first record whose field equals the value (ignoring case when asked), or null.
        /// </summary>
        public JObject Find(string collection, string field, string value, bool ignoreCase)
        {
            foreach (JObject record in All(collection))
            {
                string recordValue = (string)record[field];
                if (recordValue != null && string.Equals(recordValue, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    return record;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the record under its "id": beside it first, then renamed over it, so that another start reading
        /// the folder finds the old record or the new one, never a part.
        /// </summary>
        public void Save(string collection, JObject record)
        {
            string path = Path.Combine(folder, collection);
            Directory.CreateDirectory(path);
            string file = Path.Combine(path, (string)record["id"] + ".json");
            string written = file + "." + Guid.NewGuid().ToString("N");
            File.WriteAllText(written, record.ToString(Formatting.Indented));
            if (File.Exists(file))
                File.Replace(written, file, null);
            else
                File.Move(written, file);
        }

        /// <summary>
        /// A JSON object read as written: strings that look like dates stay strings.
        /// </summary>
        public static JObject Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        /// <summary>
        /// A JSON value as GameSparks data: objects as dictionaries, arrays as lists, the rest as plain values.
        /// </summary>
        public static object ToData(JToken token)
        {
            JObject obj = token as JObject;
            if (obj != null)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JProperty property in obj.Properties())
                {
                    dictionary[property.Name] = ToData(property.Value);
                }
                return dictionary;
            }
            JArray array = token as JArray;
            if (array != null)
            {
                List<object> list = new List<object>();
                foreach (JToken item in array)
                {
                    list.Add(ToData(item));
                }
                return list;
            }
            JValue value = token as JValue;
            return value == null ? null : value.Value;
        }
    }
}
