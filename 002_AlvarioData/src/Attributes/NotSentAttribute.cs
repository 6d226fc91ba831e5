/*
 * Data-free marker attribute for properties, applicable once and not inherited by overrides.
 */
using System;

namespace Alvario.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class NotSentAttribute : Attribute
    {
        public NotSentAttribute()
        {
        }
    }
}
