/*
 * Bindable state for a help panel: the content to show, whether it is expanded, and the command
 * for the expand button. Each setter stores its value and notifies without any comparison. Nothing
 * here ties IsExpandedHelpView to the command, so whoever supplies the command must update the
 * flag.
 */
using System.Windows;
using System.Windows.Input;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
	public class HelpContent : ViewModelBase, IHelpContent
	{
		public ICommand ExpandedHelpViewBtn
		{
			get
			{
				return this.expandedHelpViewBtn;
			}
			set
			{
				this.expandedHelpViewBtn = value;
				base.RaisePropertyChanged("ExpandedHelpViewBtn");
			}
		}

		/// <summary>
		/// Because the property is typed as object, any value can be assigned here.
		/// </summary>
		public object HelpView
		{
			get
			{
				return this.helpView;
			}
			set
			{
				this.helpView = value;
				base.RaisePropertyChanged("HelpView");
			}
		}

		public bool IsExpandedHelpView
		{
			get
			{
				return this.isExpandedHelpView;
			}
			set
			{
				this.isExpandedHelpView = value;
				base.RaisePropertyChanged("IsExpandedHelpView");
			}
		}

		private ICommand expandedHelpViewBtn;

		private object helpView;

		private bool isExpandedHelpView;
	}
}
