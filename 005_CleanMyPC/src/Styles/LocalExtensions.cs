/*
 * Extension helpers for WPF templates and interop: run an action on the Window that a template
 * element belongs to, and read a window's native handle.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace CleanMyPC.Styles;

internal static class LocalExtensions
{
	public static void ForWindowFromTemplate(this object templateFrameworkElement, Action<Window> action)
	{
		if (((FrameworkElement)templateFrameworkElement).TemplatedParent is Window obj)
		{
			action(obj);
		}
	}

	public static IntPtr GetWindowHandle(this Window window)
	{
		return new WindowInteropHelper(window).Handle;
	}
}
