/*
 * Declares an attribute that takes a string argument and does not keep it.
 */
using System;

namespace A
{
    class AssemblyInfoAttribute:Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}
