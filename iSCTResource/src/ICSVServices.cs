/*
 * Contract for turning one object of T into comma-separated names or values of its public fields
 * or properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace iSCTResource
{
    // Interface for CSVServices
    public interface ICSVServices<T>
    {
        string GetAllFieldNames(T obj);
        string GetAllFieldValues(T obj);
        /// <summary>
        /// Converts only the members named in fieldsToConvert; the dictionary overload picks a
        /// converter per field name.
        /// </summary>
        string GetAllFieldValues(T obj, IValueConverter converter, Type targetType, object parameter, params string[] fieldsToConvert);
        string GetAllFieldValues(T obj, IDictionary<string, IValueConverter> converters);

        string GetAllPropertyNames(T obj);
        string GetAllPropertyValues(T obj);
        string GetAllPropertyValues(T obj, IValueConverter converter, Type targetType, object parameter, params string[] propertiesToConvert);
    }
}
