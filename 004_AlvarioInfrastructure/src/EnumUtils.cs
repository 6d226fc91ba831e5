using System;
using System.ComponentModel;
using System.Reflection;

namespace Alvario.Infrastructure
{
    /// <summary>
    /// The text of an enum value as analytics labels use it: its Description when it has one,
    /// otherwise its name.
    /// </summary>
    public static class EnumUtils
    {
        public static string StringValueOf(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        public static string stringValueOf(this Enum value)
        {
            return StringValueOf(value);
        }
    }
}
