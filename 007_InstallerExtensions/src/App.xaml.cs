/*
 * Handles the installer's command-line switches and then exits. Analytics switches fire tracker
 * events. /SaveBMP renders an embedded PNG into a DPI-sized BMP on a worker task. /UNINSTALL can
 * open a modal pre-uninstall survey, but only when the license registry value is not marked
 * deactivated and the activation check returns false. Whichever path runs, startup waits at most
 * five seconds for the bitmap task before finishing.
 */
namespace InstallerExtensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Analytics;
using CleanMyPC.CommonHelpers;
using Helper;
using Microsoft.Win32;
using View;
using ViewModel;

using Alvario.Modules.Language.Managers;
using Alvario.Modules.Language.Providers;

public partial class App {

	protected override void OnStartup(StartupEventArgs e) {
		base.OnStartup(e);
		Task? task = null;
		// Analytics events are sent synchronously, before the bitmap task starts or the survey is
		// considered.
		SendAnalytics(e.Args);
		task = ResizeBmp(e.Args);

		// When the survey is shown, the method returns without calling Shutdown, so the exit code
		// comes from the view model's commands: 0 on continue, 1 on cancel.
		if (IsShowUninstallSurvey(e.Args)) {
			_ = TranslationManager.Instance.TranslationProvider = new InstallerExtensionTranslationProvider();
			TranslationManager.Instance.CurrentLanguage = new CultureInfo(UserSettings.Language);

			BeforeUninstallView window = new() { DataContext = new BeforeUninstallViewModel() };
			MainWindow = window;
			_ = MainWindow.ShowDialog();
			if (task != null) {
				// The five-second bound keeps a slow or stuck image save from holding the process
				// open indefinitely; a timeout is simply ignored.
				_ = task.Wait(TimeSpan.FromSeconds(5));
			}
			return;
		}

		if (task != null) {
			_ = task.Wait(TimeSpan.FromSeconds(5));
		}

		// Exit code 2 marks a run in which no survey was shown.
		Shutdown(2);
	}

	/// <summary>
	/// Any exception, such as a malformed URI or a missing resource, is swallowed and reported as
	/// null.
	/// </summary>
	private static Stream? GetResourceStream(string resourcePath) {
		try {
			System.Windows.Resources.StreamResourceInfo? streamResource = GetResourceStream(new Uri(resourcePath, UriKind.RelativeOrAbsolute));

			return streamResource?.Stream;
		}
		catch {
		}
		return default;
	}

	private bool IsDeactivated() {
		bool value = false;
		RegistryKey? key = null;

		try {
			key = Registry.LocalMachine.OpenSubKey(Globals.ApplicationRegName + @"\" + Globals.ProductNameRegKey);

			if (key != null) {
				List<string> valueNames = new(key.GetValueNames());

				// The value is read only when present and is compared to the deactivated marker
				// ignoring case; any other value, or a missing key, leaves the result false.
				if (valueNames.Contains(Globals.LicenseRegKey)) {
					if (key.GetValue(Globals.LicenseRegKey).ToString().Equals(Globals.Deactivated, StringComparison.OrdinalIgnoreCase)) {
						value = true;
					}
				}
			}
		}
		finally {
			key?.Close();
		}

		return value;
	}

	private bool IsShowUninstallSurvey(string[] args) {
		bool value = false;

		foreach (string arg in args) {
			if (arg.Equals("/UNINSTALL", StringComparison.InvariantCultureIgnoreCase)) {
				value = true;
			}
		}

		if (value) {
			AnalyticsDynamicTracker analytics = new();
			AnalyticsDynamicTracker analyticsTracker = new();
			// The launch event goes out whenever /UNINSTALL is present, even if the survey ends up
			// not shown.
			analyticsTracker.LaunchEvent();

			if (!IsDeactivated()) {
				bool? isActivateOrDeactivateMode = analytics.CheckActivation();

				// CheckActivation returns a nullable flag; only an explicit false shows the
				// survey, while true or null skip it.
				if ((isActivateOrDeactivateMode == false)) {
					return true;
				}
			}
		}

		return false;
	}

	private Task? ResizeBmp(string[] args) {
		foreach (string arg in args) {
			// Only the first /SaveBMP matters; without it no task exists and the caller skips the
			// wait.
			if (arg.Equals("/SaveBMP", StringComparison.CurrentCultureIgnoreCase)) {
				return Task.Factory.StartNew(SaveBmp);
			}
		}

		return default;
	}

	private Bitmap ResizeImage(Image image, int width, int height) {
		Rectangle destRect = new(0, 0, width, height);
		Bitmap destImage = new(width, height);

		destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

		using (Graphics graphics = Graphics.FromImage(destImage)) {
			graphics.CompositingMode = CompositingMode.SourceCopy;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

			System.Drawing.Imaging.ImageAttributes wrapMode = new();

			try {
				// Mirroring the source beyond its edges keeps the bicubic filter from blending
				// empty pixels into the borders of the scaled image.
				wrapMode.SetWrapMode(WrapMode.TileFlipXY);
				graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
			}
			finally {
				wrapMode?.Dispose();
			}
		}

		return destImage;
	}

	private void SaveBmp() {
		try {
			int height = 164;
			int width = 330;

			ScreenParametersHelper.DPI dpi = ScreenParametersHelper.GetCurrentDpi();
			int systemDpiMonitor = dpi.Vertical;
			int systemDpiInstaller = dpi.Horizontal;

			// Integer division drops fractional scaling: 120 DPI gives a multiplier of 1, while
			// 192 gives 2.
			int multiplierDpiInstaller = systemDpiInstaller / 96;
			int multiplierDpiMonitor = systemDpiMonitor / 96;

			width *= multiplierDpiInstaller;
			height *= multiplierDpiMonitor;

			// With equal axes, the table replaces the multiplied size. Unequal DPI, say 192
			// horizontal and 96 vertical, keeps the multiplied 660 by 164, and an equal DPI not
			// listed, such as 288, keeps 990 by 492.
			if (dpi.Horizontal == dpi.Vertical) {
				switch (dpi.Horizontal) {
					case 96:
						height = 164;
						width = 330;
						break;
					case 120:
						height = 191;
						width = 406;
						break;
					case 144:
						height = 246;
						width = 482;
						break;
					case 168:
						height = 273;
						width = 584;
						break;
					case 192:
						height = 328;
						width = 635;
						break;
					case 216:
						height = 355;
						width = 736;
						break;
					case 240:
						height = 410;
						width = 838;
						break;
				}
			}

			Image image = Image.FromStream(GetResourceStream(@"/InstallerExtensions;component/Images/" + @"Installer.png"));

			// The output path is relative, so it resolves against the process's current directory;
			// any failure here or above is swallowed and leaves no file.
			ResizeImage(image, height, width).Save(@"InstallerExtensions/Images/" + @"Installer.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
		}
		catch {
		}
	}

	private void SendAnalytics(string[] args) {
		for (int i = 0; i < args.Length; i++) {
			// These switches match case-sensitively, unlike /UNINSTALL and /SaveBMP, and each
			// occurrence sends its own event.
			if (args[i].Equals(@"/CANCEL")) {
				AnalyticsDynamicTracker analytics = new();
				analytics.CanceledEvent();
			}
			else if (args[i].Equals(@"/SENDSTARTEDEVENT")) {
				// The id must be the next argument; if it is missing or not an integer, no event
				// is sent, and that argument is still examined as a switch on the next pass.
				if (args.Length > i + 1) {
					if (int.TryParse(args[i + 1], out int id)) {
						AnalyticsDynamicTracker analytics = new();
						analytics.StartedEvent(id);
					}
				}
			}
			else if (args[i].Equals(@"/SENDLAUNCHEVENT")) {
				{
					AnalyticsDynamicTracker analytics = new();
					analytics.LaunchEvent();
				}
			}
		}
	}
}
