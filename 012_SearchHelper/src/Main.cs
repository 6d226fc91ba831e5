/*
 * Models an XML document with root element CmpData for XmlSerializer: sections of programs, each
 * with search paths and exclusion entries, plus a list of pictures. List getters create their list
 * on first read, so callers and the serializer never get null from them. Path setters in XmlPath
 * and XmlNotIcludeFile expand values through SpecificPaths.GetFullPath at assignment time unless
 * the shared static XmlProgram.DontUseGetFullPath is set. That flag must therefore be set before
 * deserializing or building objects. GetAllPrograms flattens the sections into one list of section
 * and program names, with each program's Type split apart.
 */
using Common;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace SearchHelper
{
	[XmlRoot ("CmpData")]
	public class ProgramBase : XmlParser<ProgramBase>
	{
		private List<XmlSection> _sections;
		private List<Picture> _pictures;

		public ProgramBase ()
		{}

		/// <summary>
		/// Always true, and kept out of the XML by XmlIgnore.
		/// </summary>
		[XmlIgnore]
		public override bool Crypt
		{
			get {
				return true;
			}
		}

		[XmlAttribute]
		public string Version
		{
			get;
			set;
		}

		/// <summary>
		/// Serialized as a CleanerTypes wrapper whose items are SpecificType elements, the XmlType
		/// name of XmlSection.
		/// </summary>
		[XmlArray ("CleanerTypes")]
		public List<XmlSection> Sections
		{
			get {
				return _sections ?? (_sections = new List<XmlSection> ());
			}
			set {
				_sections = value;
			}
		}

		[XmlArray ("DBPictures")]
		public List<Picture> Pictures
		{
			get {
				return _pictures ?? (_pictures = new List<Picture> ());
			}
			set {
				_pictures = value;
			}
		}

		/// <summary>
		/// Reads the _sections field directly, so Sections must have been set or read first, and
		/// every program.Type must be non-null. Example: Type "Browser|Cache||" adds Browser and
		/// Cache, with empty entries removed. The localized fields stay unset.
		/// </summary>
		public List<XmlProgramStructure> GetAllPrograms ()
		{
			var result = new List<XmlProgramStructure> ();

			for (int i = 0; i < _sections.Count; i++) {
				for (int j = 0; j < _sections[i].Programs.Count; j++) {
					var program = _sections[i].Programs[j];
					result.Add (new XmlProgramStructure () {
						SectionName = _sections[i].MySpecificType, ProgramName = program.Name
					});
					result[result.Count - 1].SplittedType.AddRange (program.Type.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries));
				}
			}

			return result;
		}

		public class XmlProgramStructure
		{
			private List<string> splittedType = new List<string> ();
			private List<string> splittedLocalizedType = new List<string> ();

			public XmlProgramStructure ()
			{}

			public string SectionName
			{
				get;
				set;
			}

			public string SectionLocalizedName
			{
				get;
				set;
			}

			public List<string> SplittedType
			{
				get {
					return splittedType;
				}
				set {
					splittedType = value;
				}
			}

			public List<string> SplittedLocalizedType
			{
				get {
					return splittedLocalizedType;
				}
				set {
					splittedLocalizedType = value;
				}
			}

			public string ProgramName
			{
				get;
				set;
			}

			public string ProgramLocalizedName
			{
				get;
				set;
			}
		}
	}
	/// <summary>
	/// Holds XmlPicture entries under a Programs wrapper; each Picture is one item of the root
	/// DBPictures list.
	/// </summary>
	public class Picture
	{
		private List<XmlPicture> _programs;
		
		public Picture ()
		{}
		
		[XmlArray ("Programs")]
		public List<XmlPicture> Programs
		{
			get {
				return 	_programs ?? (_programs = new List<XmlPicture>());
			}
			set {
				_programs = value;
			}
		}
	}
	public class XmlPicture
	{
		public XmlPicture ()
		{}
		
		[XmlAttribute ("Name")]
		public string Name
		{
			get;
			set;
		}
		
		[XmlAttribute ("Source")]
		public string PictureByteArray
		{
			get;
			set;
		}
	}
	[XmlType ("SpecificType")]
	public class XmlSection
	{
		private List<XmlProgram> _programs;

		public XmlSection ()
		{}

		[XmlAttribute ("Name")]
		public string MySpecificType
		{
			get;
			set;
		}

		/// <summary>
		/// XmlElement without a wrapper makes each program a direct Program child of its
		/// SpecificType element, unlike the XmlArray lists.
		/// </summary>
		[XmlElement ("Program")]
		public List<XmlProgram> Programs
		{
			get {
				return _programs ?? (_programs = new List<XmlProgram> ());
			}
			set {
				_programs = value;
			}
		}

		/// <summary>
		/// A null programs list is stored as is; the Programs getter then replaces it with an empty
		/// list.
		/// </summary>
		public static XmlSection Create (string spType, List<XmlProgram> programs)
		{
			return new XmlSection () { MySpecificType = spType, Programs = programs };
		}
	}
	[System.Diagnostics.DebuggerDisplay ("{Name}")]
	public class XmlProgram
	{
		/// <summary>
		/// Read by every path setter at the moment of assignment; changing it later does not
		/// rewrite paths already stored.
		/// </summary>
		public static bool DontUseGetFullPath = false;
		private List<XmlPath> _paths;

		public XmlProgram ()
		{}

		[XmlAttribute ("Name")]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute ("Type")]
		public string Type
		{
			get;
			set;
		}

		[XmlAttribute ("ByDefaultEnabled")]
		public bool ByDefaultEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// A missing element deserializes as null, distinct from false.
		/// </summary>
		[XmlElement ("CloseProgramBeforeClean")]
		public bool? CloseProgramBeforeClean
		{
			get;
			set;
		}

		[XmlAttribute ("ExePath")]
		public string ExePath
		{
			get;
			set;
		}

		[XmlArray ("Paths")]
		public List<XmlPath> Paths
		{
			get {
				return _paths ?? (_paths = new List<XmlPath> ());
			}
			set {
				_paths = value;
			}
		}

		[XmlElement ("Description")]
		public string Description
		{
			get;
			set;
		}

		public static XmlProgram Create (string name, string type, string description, List<XmlPath> paths, bool byDefaultEnable, string exePath, bool? closeProgramBeforeClean)
		{
			return new XmlProgram () {
				Name = name, Paths = paths, Type = type, Description = description, ByDefaultEnabled = byDefaultEnable, ExePath = exePath,
				CloseProgramBeforeClean = closeProgramBeforeClean
			};
		}
	}
	[XmlType ("Path")]
	public class XmlPath
	{
		private List<XmlNotIcludeFile> _notIncludeList;
		private string _path, _regExp;

		public XmlPath ()
		{}

		/// <summary>
		/// Assigns _path directly, bypassing the expansion in the Path setter; the other values go
		/// through their setters.
		/// </summary>
		public XmlPath (string path, string exstension, bool searchInSubDirs, List<XmlNotIcludeFile> notIncludeList, bool? toshow, string regExp)
		{
			this._path = path;
			this.Extension = exstension;
			this.NotIncludeList = notIncludeList;
			this.SearchInSubDirectories = searchInSubDirs;
			this.ToShow = toshow;
			this.RegExp = regExp;
		}

		[XmlAttribute ("Extension")]
		public string Extension
		{
			get;
			set;
		}

		[XmlElement ("Show")]
		public bool? ToShow
		{
			get;
			set;
		}

		[XmlAttribute ("SearchInSubDirectories")]
		public bool SearchInSubDirectories
		{
			get;
			set;
		}

		[XmlAttribute ("RegExp")]
		public string RegExp
		{
			get {
				return _regExp ?? "";
			}
			set {
				_regExp = value;
			}
		}

		[XmlAttribute ("path")]
		public string Path
		{
			get {
				return _path ?? "";
			}
			set {
				if (XmlProgram.DontUseGetFullPath) {
					_path = value;
					return;
				}
				// If GetFullPath throws, the raw value is kept instead.
				try {
					_path = SpecificPaths.GetFullPath (value);
				} catch {
					_path = value;
				}
			}
		}

		[XmlArray ("NotIncludeList")]
		public List<XmlNotIcludeFile> NotIncludeList
		{
			get {
				return _notIncludeList ?? (_notIncludeList = new List<XmlNotIcludeFile> ());
			}
			set {
				_notIncludeList = value;
			}
		}

		/// <summary>
		/// Returns a new instance on each read; assigning Path = "" still runs the setter.
		/// </summary>
		public static XmlPath Empty
		{
			get {
				return new XmlPath () { Extension = "", Path = "", RegExp = "", SearchInSubDirectories = false };
			}
		}

		public static XmlPath Create (string path, string exstension, bool searchInSubDirs, List<XmlNotIcludeFile> notIncludeList, bool? toshow, string regExp)
		{
			// A null or empty path returns Empty and discards every other argument.
			if (string.IsNullOrEmpty (path))
				return Empty;

			return new XmlPath (path, exstension, searchInSubDirs, notIncludeList, toshow, regExp);
		}
	}
	[XmlType ("File")]
	public class XmlNotIcludeFile
	{
		private string _path;

		public XmlNotIcludeFile ()
		{}

		[XmlAttribute ("name")]
		public string Path
		{
			get {
				return _path ?? "";
			}
			set {
				if (XmlProgram.DontUseGetFullPath) {
					_path = value;
					return;
				}
				// Unlike XmlPath.Path, there is no catch here, so a GetFullPath failure
				// propagates, including during deserialization.
				_path = SpecificPaths.GetFullPath (value);
			}
		}

		[XmlAttribute ("fullPath")]
		public bool IsFullPath
		{
			get;
			set;
		}

		[XmlAttribute ("type")]
		public bool IsDirectory
		{
			get;
			set;
		}

		public static XmlNotIcludeFile Empty
		{
			get {
				// Empty and Create set _path directly, so their paths are never expanded; Empty
				// marks itself as a full-path directory.
				return new XmlNotIcludeFile () { _path = "", IsDirectory = true, IsFullPath = true };
			}
		}

		public static XmlNotIcludeFile Create (string path, bool isFullPath, bool isDirectory)
		{
			if (string.IsNullOrEmpty (path))
				return Empty;

			return new XmlNotIcludeFile () { _path = path, IsDirectory = isDirectory, IsFullPath = isFullPath };
		}
	}
}
