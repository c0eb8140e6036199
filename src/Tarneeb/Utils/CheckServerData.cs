using System.Collections.Generic;

namespace Tarneeb.Utils
{
    /// <summary>
    /// Guards values read from server data: a missing value becomes an empty string, zero or an
    /// empty list, so the reader can go on without a null check. The nullable type is kept, so
    /// callers still read .Value.
    /// </summary>
    public static class CheckServerData
    {
        public static string CheckForNull(this string value)
        {
            return value ?? string.Empty;
        }

        public static T? CheckForNull<T>(this T? value) where T : struct
        {
            return value ?? default(T);
        }

        public static List<string> CheckForNull(this List<string> value)
        {
            return value ?? new List<string>();
        }
    }
}
