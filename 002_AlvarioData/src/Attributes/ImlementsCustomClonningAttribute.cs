/*
 * Marker attribute for properties that carries no data; at most one per property.
 */
using System;

namespace Alvario.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class ImlementsCustomClonningAttribute : Attribute
    {
        public ImlementsCustomClonningAttribute()
        {
        }
    }
}
