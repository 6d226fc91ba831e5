using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.Converters;
using Alvario.Infrastructure;

namespace CleanMyPC.ViewModel.SplashScreen
{
	internal sealed class SplashScreenViewModel : ViewModelBase
	{
		public SplashScreenViewModel(UserSettings userSettings)
		{
			this.userSettings = userSettings;
		}

		public string Version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
				base.RaisePropertyChanged("Version");
			}
		}

		public string LastUpdate
		{
			get
			{
				return this._lastUpdate;
			}
			set
			{
				this._lastUpdate = value;
				base.RaisePropertyChanged("LastUpdate");
			}
		}

		public string Activation
		{
			get
			{
				return this._activation;
			}
			set
			{
				this._activation = value;
				base.RaisePropertyChanged("Activation");
			}
		}

		public string Copyright
		{
			get
			{
				return this._copyright;
			}
			set
			{
				this._copyright = value;
				base.RaisePropertyChanged("Copyright");
			}
		}

		public string CopyrightShot
		{
			get
			{
				return this._copyrightShot;
			}
			set
			{
				this._copyrightShot = value;
				base.RaisePropertyChanged("CopyrightShot");
			}
		}

		public void ShowLoadedData(object obj)
		{
			try
			{
				DateTimeToFrendlyStringConverter dateTimeToFrendlyStringConverter = new DateTimeToFrendlyStringConverter();
				Locale currentLocale = obj as Locale;
				try
				{
					this.Copyright = App.Copyright + "\u00A0\u00A9\u0020";
					this.CopyrightShot = currentLocale.CopyrightShot;
				}
				catch
				{
				}
				// If userSettings is null, the ?. gives null and concatenation treats it as empty,
				// so the text ends with the locale label and a trailing space.
				this.Version = currentLocale.Version + "\u0020" + this.userSettings?.Version;
				this.LastUpdate = string.Format("{0} {1}", currentLocale.LastUpdated, dateTimeToFrendlyStringConverter.Convert(this.userSettings?.LastUpdatedDate, null, null, null));
				ThreadPool.QueueUserWorkItem(delegate(object callBack)
				{
					// IsActivated is read on a pool thread, and the splash text is assigned later
					// than the other strings.
					this.Activation = (ActivationApp.IsActivated ? currentLocale.RegisteredVersion : currentLocale.UnregisteredVersion);
				});
			}
			catch
			{
			}
		}

		/// <summary>
		/// Starts a window drag only when the sender is a Window; any other sender is ignored.
		/// </summary>
		public void ActivationView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Window window = sender as Window;
			if (sender is Window)
			{
				window.DragMove();
			}
		}

		private string _version;

		private string _lastUpdate;

		private string _activation;

		private string _copyright;

		private string _copyrightShot;

		/// <summary>
		/// These settings are supplied by the constructor and may be null, which is why the code
		/// above reads them with ?.
		/// </summary>
		private readonly UserSettings userSettings;
	}
}
