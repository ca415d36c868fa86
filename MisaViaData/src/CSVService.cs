/*
 * Builds one comma-separated line, either of header names or of values, from an object's public
 * fields. The fields are found by reflection once per service and used in that order. Callers may
 * pass value converters keyed by field name and extra columns keyed by position. Each value passes
 * through ToColumn so that a comma or line break keeps it in one column. Every method starts a
 * fresh builder and strips the last comma at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Data;
namespace MisaVia.Data
{
    public class CSVService<T> : ICSVServices<T>
    {
        // Constructors
        public CSVService()
        {
            // Only public fields become columns, and column order is whatever order GetFields
            // returns.
            this.fieldInfos = typeof(T).GetFields();
            this.propertyInfos = typeof(T).GetProperties();
        }

        // Public Methods
        public string GetAllFieldNames(T obj, IDictionary<int, string> injectName)
        {
            this.sb = new StringBuilder();

            for (int i = 0; i < this.fieldInfos.Length; ++i)
            {
                this.sb.Append(this.fieldInfos[i].Name + ",");

                // An injected name is written just after the field at index i. For example, fields
                // A,B,C with {1:"X"} give A,B,X,C. Keys at or beyond the field count are never
                // written, and injected names are not quoted.
                if (injectName.ContainsKey(i))
                {
                    this.sb.Append(injectName[i] + ",");
                }
            }

            // Drops the trailing comma. With no public fields the builder is empty, and Remove is
            // given -1 and throws ArgumentOutOfRangeException.
            this.sb.Remove(this.sb.Length - 1, 1);
            return this.sb.ToString();
        }

        public string GetAllFieldValues(T obj, IDictionary<string, IValueConverter> converters)
        {
            this.sb = new StringBuilder();

            for (int i = 0; i < this.fieldInfos.Length; ++i)
            {
                if (converters.ContainsKey(this.fieldInfos[i].Name))
                {
                    IValueConverter converter = converters[this.fieldInfos[i].Name];
                    // Converters receive null for target type, parameter and culture, so they must
                    // cope with those.
                    this.sb.Append(ToColumn(converter.Convert(this.fieldInfos[i].GetValue(obj), null, null, null)) + ",");
                }
                else
                {
                    this.sb.Append(ToColumn(this.fieldInfos[i].GetValue(obj)) + ",");
                }
            }

            this.sb.Remove(this.sb.Length - 1, 1);
            return this.sb.ToString();
        }

        public string GetAllFieldValues(T obj, IDictionary<string, IValueConverter> converters, IDictionary<int, KeyValuePair<string, object>> injectValues)
        {
            this.sb = new StringBuilder();
            IValueConverter converterTemp;
            int i = 0;
            IList<KeyValuePair<string, object>> temp = new List<KeyValuePair<string, object>>();
            
            for (i = 0; i < this.fieldInfos.Length; ++i)
            {
                temp.Add(new KeyValuePair<string, object>(this.fieldInfos[i].Name, this.fieldInfos[i].GetValue(obj)));
            }

            foreach(KeyValuePair<int, KeyValuePair<string, object>> injectedValue in injectValues)
            {
                // Inserts run in dictionary order, and each one shifts later entries, so a key is
                // a position in the list as it stands after earlier inserts. For example, fields
                // A,B with {1:(X,v)} give A,X,B. A key above the current count throws.
                temp.Insert(injectedValue.Key, new KeyValuePair<string, object>(injectedValue.Value.Key, injectedValue.Value.Value));
            }

            if (converters != null)
            {
                for (i = 0; i < temp.Count; ++i)
                {
                    if (converters.ContainsKey(temp[i].Key))
                    {
                        converterTemp = converters[temp[i].Key];
                        // The converted result is turned into text and swapped in at the same
                        // index, so column order is kept.
                        object tempObject = converterTemp.Convert(temp[i].Value, null, null, null).ToString();
                        KeyValuePair<string, object> x = new KeyValuePair<string, object>(temp[i].Key, tempObject);
                        temp.RemoveAt(i);
                        temp.Insert(i, x);
                    }
                }
            }

            foreach (KeyValuePair<string, object> keyValue in temp)
            {
                this.sb.Append(ToColumn(keyValue.Value) + ",");
            }

            this.sb.Remove(this.sb.Length - 1, 1);

            return this.sb.ToString();
        }

        /// <summary>
        /// A null value gives an empty column. Text holding a comma or a line break is put in double
        /// quotes, with its own double quotes doubled, so it stays one column.
        /// </summary>
        private static string ToColumn(object value)
        {
            string text = System.Convert.ToString(value);
            // For example, the text a,"b" becomes "a,""b""" in the line.
            if (text.IndexOfAny(new[] { ',', '\r', '\n' }) >= 0)
            {
                text = "\"" + text.Replace("\"", "\"\"") + "\"";
            }

            return text;
        }

        // Attributes
        FieldInfo[] fieldInfos;
        PropertyInfo[] propertyInfos;

        StringBuilder sb;
    }
}
