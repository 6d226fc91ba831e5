/*
 * Bindable state for a navigation button: its label, whether it is shown, and the command it runs.
 * The label is stored as assigned but goes through App.GetLocalizedName with the current locale on
 * every read. The constructor subscribes to the language manager, so a language switch re-notifies
 * the label and bindings read it again in the new language.
 */
using System.Windows.Input;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
	public class NavigateContent : ViewModelBase, INavigateContent
	{
		public NavigateContent()
		{
			LanguageManager.Current.ChangeLanguageEvent += this.CurrentChangeLanguageEvent;
		}

		public string ButtonNavigateText
		{
			get
			{
				// Reading the property returns the localized text, not the stored value, so a
				// caller that sets the property and then reads it may get a different string.
				return App.GetLocalizedName(this.buttonNavigateText, App.CurrentApp.Locale);
			}
			set
			{
				this.buttonNavigateText = value;
				base.RaisePropertyChanged("ButtonNavigateText");
			}
		}

		public bool IsShowNavigateButton
		{
			get
			{
				return this.isShowNavigateButton;
			}
			set
			{
				this.isShowNavigateButton = value;
				base.RaisePropertyChanged("IsShowNavigateButton");
			}
		}

		public ICommand NavigateCommand
		{
			get
			{
				return this.navigateCommand;
			}
			set
			{
				this.navigateCommand = value;
				base.RaisePropertyChanged("NavigateCommand");
			}
		}

		/// <summary>
		/// Only ButtonNavigateText is raised, because it is the only property whose getter depends
		/// on the locale; the stored value itself is not changed.
		/// </summary>
		private void CurrentChangeLanguageEvent(object sender, System.EventArgs e)
		{
			base.RaisePropertyChanged("ButtonNavigateText");
		}

		private string buttonNavigateText;

		private bool isShowNavigateButton;

		private ICommand navigateCommand;
	}
}
