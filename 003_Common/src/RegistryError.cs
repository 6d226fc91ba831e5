/*
 * Holds one registry finding, a key or one of its values with its scanner, error type and
 * priority, that can be marked checked, bound to a tree node and turned into an XML snapshot. The
 * constructor fills the fields, picks the scanner from the call stack or the passed value, and
 * marks the error checked. XmlItem reopens the key on every read, so it shows the registry as it
 * is at that moment.
 */
using System;
using Microsoft.Win32;

namespace Common
{
	public class RegistryError
	{
		public readonly RegErrorTypes ErrorType;
		public readonly string BaseKey;
		public readonly string ValueName;
		public readonly string SubKey;
		
		public ErrorPriority Priority;
		public readonly ScanersEnum Scaner;

		private readonly HelpfulClass _helpfulClass = new HelpfulClass();

		public RegistryError(ScanersEnum se, RegErrorTypes et, string bk, string sk, string vn, ErrorPriority ep)
		{
			ErrorType = et;
			BaseKey  = bk;
			SubKey   = sk;
			ValueName = vn;

			Priority = ep;

			// Takes the name of the method five frames up the stack and splits it on '|'; unless
			// exactly two pieces come back, the scanner falls back to se.
			var key = new System.Diagnostics.StackFrame(5, true).GetMethod().Name.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
			if (key.Length == 2)
			{
				if (key[1] == "|")
				{
					// The last piece left after stripping these separators must be a ScanersEnum
					// name, or Enum.Parse throws and se is used instead.
					string[] arrK = key[0].Split(new[] { "_", "Scan", "Scaner", "Reg" }, StringSplitOptions.RemoveEmptyEntries);
					try
					{
						Scaner = (ScanersEnum) Enum.Parse(typeof (ScanersEnum), arrK[arrK.Length - 1]);
					}
					catch (ArgumentException)
					{
						Scaner = se;
					}
				}
				else
				{
					Scaner = se;
				}
			}
			else
			{
				Scaner = se;
			}
			// Every priority branch calls CheckError, so each new error starts out checked.
			switch (ep)
			{
				case ErrorPriority.SafelyForRemove:
					CheckError();
					break;
				case ErrorPriority.NotSafelyForRemove:
					CheckError();
					break;
				default:
					CheckError();
					break;
			}
		}

		public RegistryError(ScanersEnum se, RegErrorTypes et, string bk, string sk, string vn, byte ep)
			: this(se, et, bk, sk, vn, (ErrorPriority)ep) { }

		public static string DefaultName = @"HKLM_CURRENT_USER\Control Panel\Desktop\Menu
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\LowRegistry\Audio
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\LowRegistry\Audio\PolicyConfig
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\LowRegistry\Audio\PolicyConfig\PropertyStore
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\LowRegistry\DateTime
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\LowRegistry\TIP
HKLM_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Wallpapers
HKLM_CURRENT_USER\WPlayer";

		public bool IsChecked { get; private set; }

		public RegInfo UIWrapper { get; set; }

		public string RegKeyPath
		{
			get
			{
				// Joins with a backslash only when both parts are set: "HKEY_CURRENT_USER" and
				// "Software" give HKEY_CURRENT_USER\Software, an empty SubKey gives BaseKey alone,
				// and an empty BaseKey gives "".
				return string.IsNullOrEmpty(BaseKey) || string.IsNullOrEmpty(SubKey) ? (string.IsNullOrEmpty(BaseKey) ? "" : BaseKey) : BaseKey + @"\" + SubKey;
			}
		}

		public XmlRegistryError XmlItem
		{
			get
			{
				var result = new XmlRegistryError(){BaseKey= BaseKey, SubKey = SubKey, Values = new XmlRegistryKeyValue[0]};
				var key = HelpfulClassBase.OpenRegKey(BaseKey, SubKey);
				// A key that cannot be opened yields the snapshot with an empty Values array
				// rather than null.
				if(key==null) return result;
				object v;
				RegistryValueKind rv;
				if (string.IsNullOrEmpty(ValueName))
				{
					result.Values = new XmlRegistryKeyValue[key.GetValueNames().Length];
					int i = -1;
					foreach (string valeName in key.GetValueNames())
					{
						v = key.GetValue(valeName);
						rv = key.GetValueKind(valeName);
						result.Values[++i] = new XmlRegistryKeyValue {Name = valeName, Type = rv, Value = v};
					}
				}
				else
				{
					result.Values = new XmlRegistryKeyValue[1];
					v = key.GetValue(ValueName);
					// A missing value reads back as null, so it is stored with kind 0 instead of
					// asking GetValueKind about a value that is not there.
					rv = (RegistryValueKind) (v != null ? key.GetValueKind(ValueName) : 0);
					result.Values[0] = new XmlRegistryKeyValue {Name = ValueName, Type = rv, Value = v};
				}
				return result;
			}
		}

		/// <summary>
		/// Binds the error to the tree node that shows it.
		/// </summary>
		public void AddResource(RegInfo resource)
		{
			UIWrapper = resource;
		}

		public void CheckError()
		{
			IsChecked = true;
		}

		public void UnCheckError()
		{
			IsChecked = false;
		}
	}
}
