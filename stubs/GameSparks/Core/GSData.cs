// Stand-in for GameSparks.Core.GSData, the GameSparks SDK's JSON-object wrapper (values read back by key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace GameSparks.Core
{
    /// <summary>
    /// A JSON object as a dictionary. Values are strings, numbers, bools, nested objects (GSData or
    /// IDictionary&lt;string, object&gt;) and lists of those; the getters return null when the key is
    /// missing or the value has another type.
    /// </summary>
    public class GSData
    {
        protected readonly IDictionary<string, object> data;

        public GSData()
        {
            data = new Dictionary<string, object>();
        }

        public GSData(IDictionary<string, object> data)
        {
            this.data = data;
        }

        /// <summary>
        /// The wrapped dictionary itself (not a copy).
        /// </summary>
        public IDictionary<string, object> BaseData
        {
            get { return data; }
        }

        /// <summary>
        /// The object as compact JSON.
        /// </summary>
        public string JSON
        {
            get { return JsonConvert.SerializeObject(data, Formatting.None, new GSDataJsonConverter()); }
        }

        public bool ContainsKey(string name)
        {
            return data.ContainsKey(name);
        }

        public string GetString(string name)
        {
            return Get(name) as string;
        }

        public int? GetInt(string name)
        {
            object value = Get(name);
            if (value == null || value is string || value is bool || !(value is IConvertible))
            {
                return null;
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public bool? GetBoolean(string name)
        {
            object value = Get(name);
            if (value is bool)
            {
                return (bool)value;
            }
            return null;
        }

        public GSData GetGSData(string name)
        {
            return ToGSData(Get(name));
        }

        public List<GSData> GetGSDataList(string name)
        {
            IEnumerable list = Get(name) as IEnumerable;
            if (list == null || list is string)
            {
                return null;
            }
            List<GSData> result = new List<GSData>();
            foreach (object item in list)
            {
                result.Add(ToGSData(item));
            }
            return result;
        }

        public List<string> GetStringList(string name)
        {
            IEnumerable list = Get(name) as IEnumerable;
            if (list == null || list is string)
            {
                return null;
            }
            List<string> result = new List<string>();
            foreach (object item in list)
            {
                result.Add(item as string);
            }
            return result;
        }

        public override string ToString()
        {
            return JSON;
        }

        private object Get(string name)
        {
            object value;
            data.TryGetValue(name, out value);
            return value;
        }

        private static GSData ToGSData(object value)
        {
            GSData gsData = value as GSData;
            if (gsData != null)
            {
                return gsData;
            }
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            return dictionary == null ? null : new GSData(dictionary);
        }

        /// <summary>
        /// Writes a nested GSData as its dictionary.
        /// </summary>
        private class GSDataJsonConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(GSData).IsAssignableFrom(objectType);
            }

            public override bool CanRead
            {
                get { return false; }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, ((GSData)value).BaseData);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
