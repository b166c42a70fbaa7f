// Stand-in for GameSparks.Core.GSData (GameSparks SDK): a key/value document with its JSON form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameSparks.Core
{
    public class GSData
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly IDictionary<string, object> data;

        public GSData() : this(new Dictionary<string, object>())
        {
        }

        public GSData(IDictionary<string, object> data)
        {
            this.data = data;
        }

        public IDictionary<string, object> JSONData
        {
            get { return data; }
        }

        public string JSON
        {
            get { return JsonSerializer.Serialize(data, Json); }
        }

        public int? GetInt(string key)
        {
            long? value = GetLong(key);
            return value.HasValue ? (int?)(int)value.Value : null;
        }

        internal long? GetLong(string key)
        {
            object value;
            if (data.TryGetValue(key, out value) && (value is long || value is int || value is double))
                return Convert.ToInt64(value);
            return null;
        }

        internal bool? GetBoolean(string key)
        {
            object value;
            if (data.TryGetValue(key, out value) && value is bool)
                return (bool)value;
            return null;
        }

        internal string GetString(string key)
        {
            object value;
            data.TryGetValue(key, out value);
            return value as string;
        }

        internal GSData GetGSData(string key)
        {
            object value;
            data.TryGetValue(key, out value);
            IDictionary<string, object> child = value as IDictionary<string, object>;
            return child == null ? null : new GSData(child);
        }

        internal List<T> GetGSDataList<T>(string key, Func<IDictionary<string, object>, T> wrap)
        {
            List<T> list = new List<T>();
            object value;
            if (data.TryGetValue(key, out value) && value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                {
                    IDictionary<string, object> child = item as IDictionary<string, object>;
                    if (child != null)
                        list.Add(wrap(child));
                }
            }
            return list;
        }

        internal GSData Set(string key, object value)
        {
            GSData child = value as GSData;
            data[key] = child != null ? child.data : value;
            return this;
        }
    }
}
