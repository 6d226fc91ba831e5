/*
 * Holds the path of an XML base, defaulting to "SearchHelper.xml", through lazily built static
 * instances. Default caches one template and returns a new memberwise clone on every read; Current
 * keeps the first clone until reassigned. An empty PathToXmlBase falls back to the template's
 * path.
 */
using System.Xml.Serialization;

namespace CleanMyPC.Common
{
	public class Settings_SearchHelper
	{
		public Settings_SearchHelper()
		{
		}

		public static string k9 = "_";
		public static Settings_SearchHelper Default
		{
			get
			{
				if (_default == null)
				{
					_default = new Settings_SearchHelper();
					_default.PathToXmlBase = "SearchHelper.xml";
				}
				return _default.Clone();
			}
		}

		public static Settings_SearchHelper Current
		{
			get
			{
				return _current ?? (_current = Default);
			}
			set
			{
				_current = value;
			}
		}

		public string PathToXmlBase
		{
			get
			{
				if (string.IsNullOrEmpty(_pathToXmlBase))
				{
					_pathToXmlBase = Default.PathToXmlBase;
				}

				return _pathToXmlBase;
			}
			set
			{
				_pathToXmlBase = value;
			}
		}

		public Settings_SearchHelper Clone()
		{
			return (Settings_SearchHelper)base.MemberwiseClone();
		}

        #region Fields

        private string _pathToXmlBase;

		private static Settings_SearchHelper _current;

		private static Settings_SearchHelper _default;

		#endregion
	}
}
