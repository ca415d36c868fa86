/*
 * Builds comma-separated header and value lines for objects of type T by reflection. The public
 * fields and properties of T are looked up once in the constructor. Names and values walk the same
 * cached arrays, so a header column lines up with its value column. Each call replaces the shared
 * StringBuilder field, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Data;

namespace iSCTResource
{
    public class CSVServices<T> : ICSVServices<T>
    {
        private FieldInfo[] fieldInfos;
        private PropertyInfo[] propertyInfos;

        private StringBuilder sb;

        public CSVServices()
        {
            // With no binding flags these return public members only, both static and instance.
            // The order is fixed once here, so header and rows agree.
            this.fieldInfos = typeof(T).GetFields();
            this.propertyInfos = typeof(T).GetProperties();
        }

        public string GetAllFieldNames(T obj)
        {
            sb = new StringBuilder();
            if (this.fieldInfos != null && this.fieldInfos.Length > 0)
            {
                foreach (var fieldInfo in fieldInfos)
                {
                    sb.Append(fieldInfo.Name + ",");
                }
                // Drops the trailing comma. The length check above makes a type with no public
                // fields give "". For fields A=1 and B=2 the results are "A,B" and "1,2".
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllFieldValues(T obj)
        {
            sb = new StringBuilder();
            if (this.fieldInfos != null && this.fieldInfos.Length > 0)
            {
                foreach (var fieldInfo in fieldInfos)
                {
                    // Values are written with ToString and are not quoted, so a null field throws
                    // NullReferenceException, and a comma inside a value adds a column.
                    sb.Append(fieldInfo.GetValue(obj).ToString() + ",");
                }
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllFieldValues(T obj, IValueConverter converter, Type targetType, object parameter, params string[] fieldsToConvert)
        {
            sb = new StringBuilder();
            if (this.fieldInfos != null && this.fieldInfos.Length > 0)
            {
                foreach (var fieldInfo in fieldInfos)
                {
                    // Names must match exactly, case included. Listing one name twice makes
                    // SingleOrDefault throw InvalidOperationException, and a null entry throws on
                    // Equals.
                    if (fieldsToConvert.SingleOrDefault(s => s.Equals(fieldInfo.Name)) != null)
                    {
                        // The culture passed to the converter is null; targetType and parameter
                        // come from the caller.
                        sb.Append(converter.Convert(fieldInfo.GetValue(obj), targetType, parameter, null).ToString() + ",");
                    }
                    else
                    {
                        sb.Append(fieldInfo.GetValue(obj).ToString() + ",");
                    }
                }
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllFieldValues(T obj, IDictionary<string, IValueConverter> converters)
        {
            sb = new StringBuilder();
            if (this.fieldInfos != null && this.fieldInfos.Length > 0)
            {
                IValueConverter converterToApply;
                foreach (var fieldInfo in fieldInfos)
                {
                    // Converters are keyed by field name. Each one gets null for targetType,
                    // parameter and culture, so it must ignore them, as TimestampConverter does.
                    if (converters.ContainsKey(fieldInfo.Name))
                    {
                        converterToApply = converters[fieldInfo.Name];
                        sb.Append(converterToApply.Convert(fieldInfo.GetValue(obj), null, null, null).ToString() + ",");
                    }
                    else
                    {
                        sb.Append(fieldInfo.GetValue(obj).ToString() + ",");
                    }
                }
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllPropertyNames(T obj)
        {
            sb = new StringBuilder();
            if (this.propertyInfos != null && this.propertyInfos.Length > 0)
            {
                foreach (var propertyInfo in propertyInfos)
                {
                    sb.Append(propertyInfo.Name + ",");
                }
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllPropertyValues(T obj)
        {
            sb = new StringBuilder();
            if (this.propertyInfos != null && this.propertyInfos.Length > 0)
            {
                foreach (var propertyInfo in propertyInfos)
                {
                    // Passing a null index works only for properties that are not indexers; null
                    // values throw in the same way as fields.
                    sb.Append(propertyInfo.GetValue(obj, null).ToString() + ",");
                }
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string GetAllPropertyValues(T obj, IValueConverter converter, Type targetType, object parameter, params string[] propertiesToConvert)
        {
            // Properties have no converter path; use the field overloads for conversion.
            throw new NotSupportedException();
        }
    }
}
