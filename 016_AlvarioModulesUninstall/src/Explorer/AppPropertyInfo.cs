/*
 * A serializable record that pairs a property name with its value and a type-name string, set
 * through the constructor or the properties.
 */
using System;

namespace Alvario.Modules.Uninstall.Explorer
{
    [Serializable]
    public class AppPropertyInfo
    {
        public AppPropertyInfo()
        {
        }

        public AppPropertyInfo(string name, object value, string typeNameOfValue)
        {
            Name = name;
            Value = value;
            // The type name is stored as given and is not checked against Value.
            TypeNameOfValue = typeNameOfValue;
        }

        public string Name { get; set; }
        public string TypeNameOfValue { get; set; }
        public object Value { get; set; }
    }
}
