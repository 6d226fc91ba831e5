using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CleanMyPC.Updates.States;

public class ReleaseNotesState : UserControl, IComponentConnector
{
	internal ProgressBar DownloadProgressBar;

	internal Button RemindMeLaterBtn;

	internal Button InstallUpdateBtn;

	internal Button CancelBtn;

	internal Button CloseBtn;

	private bool _contentLoaded;

	public ReleaseNotesState()
	{
		InitializeComponent();
	}

	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	[DebuggerNonUserCode]
	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/CleanMyPC;component/updates/states/releasenotesstate.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
	}

	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerNonUserCode]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		switch (connectionId)
		{
		case 1:
			DownloadProgressBar = (ProgressBar)target;
			break;
		case 2:
			RemindMeLaterBtn = (Button)target;
			break;
		case 3:
			InstallUpdateBtn = (Button)target;
			break;
		case 4:
			CancelBtn = (Button)target;
			break;
		case 5:
			CloseBtn = (Button)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}
}
