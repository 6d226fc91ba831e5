/*
 * Slider that, after the normal slider rendering, draws the localized Min caption at its left edge
 * and the Max caption at its right edge, both just below the control's bottom edge.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace CleanMyPC.Controls
{
	public class AlvarioSlider : Slider
	{
		#region Constructors

		public AlvarioSlider()
		{
		}

		#endregion

		#region Rendering

		protected override void OnRender(DrawingContext drawingContext)
		{
			// The base rendering runs first, so the captions are drawn after anything it produced.
			base.OnRender(drawingContext);
			// The size uses the ActualWidth property, so the Max caption is placed correctly
			// even when Width is unset.
			Size drawingSize = new Size(this.ActualWidth, this.ActualHeight);

		    int minInt = System.Convert.ToInt32(this.Minimum);
		    int maxInt = System.Convert.ToInt32(this.Maximum);

		    var minText = new FormattedText(CleanMyPC.App.CurrentApp.Locale.Min,
		                                    CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
		                                    new Typeface("Arial"), 12.0, Brushes.Black);
		    // A y position of ActualHeight plus 2 puts the caption 2 units below the control's own
		    // bounds, outside its layout area.
		    drawingContext.DrawText(minText, new System.Windows.Point(0.0, (drawingSize.Height + 2)));

		    var maxText = new FormattedText(CleanMyPC.App.CurrentApp.Locale.Max,
		                                    CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight,
		                                    new Typeface("Arial"), 12.0, Brushes.Black);
		    // Subtracting the measured text width right-aligns the caption: with ActualWidth 200
		    // and a caption 30 wide, it starts at x 170.
		    drawingContext.DrawText(maxText, new System.Windows.Point(drawingSize.Width - maxText.Width, drawingSize.Height + 2.0));
		}
		#endregion
	}

}
