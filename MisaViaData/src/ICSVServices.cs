using System.Collections.Generic;
using System.Windows.Data;

namespace MisaVia.Data
{
    /// <summary>
    /// Builds CSV lines from the public fields of T, with extra columns injected by position.
    /// </summary>
    public interface ICSVServices<T>
    {
        string GetAllFieldNames(T obj, IDictionary<int, string> injectName);

        string GetAllFieldValues(T obj, IDictionary<string, IValueConverter> converters, IDictionary<int, KeyValuePair<string, object>> injectValues);
    }
}
