using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CleanMyPC.Common;
using Alvario.Infrastructure.TerminationProcesses.View;
using Alvario.Infrastructure.TerminationProcesses.ViewModel;

namespace CleanMyPC.TerminationProcesses.View;

public class TerminationAlertView : Window, ITerminationAlertView, IComponentConnector
{
	internal TerminationAlertView TerminationAlert;

	internal Image ImageWarning;

	internal TextBlock MainTextTitle;

	internal System.Windows.Controls.ListBox Holders;

	internal Button ForceQuitBtn;

	internal Button CancelBtn;

	private bool _contentLoaded;

	object ITerminationAlertView.DataContext
	{
		get
		{
			return base.DataContext;
		}
		set
		{
			base.DataContext = value;
		}
	}

	System.Windows.Threading.Dispatcher ITerminationAlertView.Dispatcher => base.Dispatcher;

	public TerminationAlertView()
	{
		base.Owner = MainWindowHelper.Current.MainShellView;
		InitializeComponent();
		// Closing by the title bar answers as Cancel does; a choice already made stands.
		base.Closed += delegate
		{
			(base.DataContext as ITerminationAlertViewModel)?.CloseCommand?.Execute(null);
		};
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public void InitializeComponent()
	{
		if (_contentLoaded)
		{
			return;
		}
		_contentLoaded = true;
		Uri resourceLocator = new Uri("CleanMyPC;component/terminationalert/view/terminationalertview.xaml", UriKind.Relative);
		Application.LoadComponent(this, resourceLocator);
	}

	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	[DebuggerNonUserCode]
	internal Delegate _CreateDelegate(Type delegateType, string handler)
	{
		return Delegate.CreateDelegate(delegateType, this, handler);
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			TerminationAlert = (TerminationAlertView)target;
			break;
		case 2:
			ImageWarning = (Image)target;
			break;
		case 3:
			MainTextTitle = (TextBlock)target;
			break;
		case 4:
			Holders = (System.Windows.Controls.ListBox)target;
			break;
		case 5:
			ForceQuitBtn = (Button)target;
			break;
		case 6:
			CancelBtn = (Button)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}

	void ITerminationAlertView.Close()
	{
		Close();
	}

	void ITerminationAlertView.Show()
	{
		Show();
	}

	bool? ITerminationAlertView.ShowDialog()
	{
		return ShowDialog();
	}
}
