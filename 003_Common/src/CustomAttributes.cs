/*
 * Defines property-only marker attributes that are neither inherited nor repeatable; three flag a
 * property just by being present, and the version attribute parses a version string at
 * construction.
 */
namespace Common
{
	using System;

	//--------------------------------------------------------------------

	[AttributeUsage(AttributeTargets.Property,
	                Inherited = false,
	                AllowMultiple = false)]
	public sealed class NotClonningAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property,
	                Inherited = false,
	                AllowMultiple = false)]
	public sealed class ImlementsCustomClonningAttribute : Attribute
	{
	}

	//--------------------------------------------------------------------
	[AttributeUsage(AttributeTargets.Property,
	                Inherited = false,
	                AllowMultiple = false)]
	public sealed class NotSentAttribute : Attribute
	{
	}

	//--------------------------------------------------------------------

	[AttributeUsage(AttributeTargets.Property,
	                Inherited = false,
	                AllowMultiple = false)]
	public sealed class CreatedInVersionAttribute : Attribute
	{
		public CreatedInVersionAttribute(string version)
		{
			// Parsing happens once here, so a null, empty or malformed string throws when the
			// attribute is read; "1.2" gives major 1, minor 2, build and revision -1.
			Version = new Version(version);
		}

		#region Public properties

		public Version Version { get; set;}

		#endregion

		#region Overriden public methods

		public override string ToString()
		{
			// Base ToString yields the full type name with no separator, e.g.
			// "Common.CreatedInVersionAttributeCreated in version 1.2".
			return base.ToString() + "Created in version " + Version;
		}

		#endregion
	}
}
