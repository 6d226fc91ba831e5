using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CleanMyPC.Updates.States;

public class LatestVersionState : UserControl, IComponentConnector
{
	internal Image ImgInfo;

	internal StackPanel LeftButtonContainer;

	internal StackPanel RightButtonContainer;

	internal Button BtnOk;

	private bool _contentLoaded;

	public LatestVersionState()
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
			Uri resourceLocator = new Uri("/CleanMyPC;component/updates/states/latestversionstate.xaml", UriKind.Relative);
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
			ImgInfo = (Image)target;
			break;
		case 2:
			LeftButtonContainer = (StackPanel)target;
			break;
		case 3:
			RightButtonContainer = (StackPanel)target;
			break;
		case 4:
			BtnOk = (Button)target;
			break;
		default:
			_contentLoaded = true;
			break;
		}
	}
}
