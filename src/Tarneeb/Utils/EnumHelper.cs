using System;

namespace Tarneeb.Utils
{
    public static class EnumHelper
    {
        /// <summary>
        /// Reads an enum member by its exact name. A null text, or one that names no member, gives
        /// the enum's None member, so every enum read this way must have one.
        /// </summary>
        public static T GetEnumFromString<T>(this string text)
        {
            if (text != null && Enum.IsDefined(typeof(T), text))
                return (T)Enum.Parse(typeof(T), text);
            return (T)Enum.Parse(typeof(T), "None");
        }
    }
}
