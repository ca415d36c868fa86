using System;
using System.Collections.Generic;
using System.Globalization;

namespace MisaVia.Localization
{
    /// <summary>
    /// Two cultures are the same language when their names match (en-US, de-DE, ...).
    /// </summary>
    public class CultureInfoComparer : IEqualityComparer<CultureInfo>
    {
        public bool Equals(CultureInfo x, CultureInfo y)
        {
            return string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(CultureInfo obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
        }
    }
}
