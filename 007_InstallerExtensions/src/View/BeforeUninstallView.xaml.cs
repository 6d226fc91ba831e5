/*
 * A window that strips the Close command from its system menu once its native handle exists.
 */
namespace InstallerExtensions.View;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

public partial class BeforeUninstallView {
	private const int GWL_STYLE = -16;
	private const uint MF_BYCOMMAND = 0x00000000;
	private const uint MF_BYPOSITION = 0x00000400;
	private const uint SC_CLOSE = 0xF060;

	[DllImport("user32.dll")]
	private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

	[DllImport("user32.dll")]
	private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);

	public BeforeUninstallView() => InitializeComponent();

	/// <summary>
	/// The HWND exists only from this point on, so the menu cannot be edited from the constructor.
	/// </summary>
	protected override void OnSourceInitialized(EventArgs e) {
		base.OnSourceInitialized(e);
		try {
			WindowInteropHelper helper = new(this);
			// MF_BYCOMMAND treats SC_CLOSE as a command id rather than a position; any failure
			// leaves the menu as it was.
			uint result = RemoveMenu(GetSystemMenu(helper.Handle, false), SC_CLOSE, MF_BYCOMMAND);
		}
		catch (Exception) {

		}
	}
}
