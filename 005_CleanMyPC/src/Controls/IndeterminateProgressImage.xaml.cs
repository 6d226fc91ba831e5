/*
 * Image that shows a spinning progress indicator. A size property picks a fixed width, height and
 * bitmap, and visibility changes start or stop the rotation storyboard held in its resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Controls
{
	public partial class IndeterminateProgressImage : Image
	{
		public enum ProgressSize
		{
			Normal,
			Big
		}
		/// <summary>
		/// Normal is the default, and the change callback does not fire for the default value.
		/// Width, Height and Source are therefore set by this code only after the size actually
		/// changes, for example to Big.
		/// </summary>
		public static readonly DependencyProperty ProgressImageSizeProperty = DependencyProperty.Register("ProgressImageSize", typeof(IndeterminateProgressImage.ProgressSize), typeof(IndeterminateProgressImage), new FrameworkPropertyMetadata(IndeterminateProgressImage.ProgressSize.Normal, new PropertyChangedCallback(IndeterminateProgressImage.OnProgressImageSizeChanged)));
		public IndeterminateProgressImage.ProgressSize ProgressImageSize
		{
			get
			{
				return (IndeterminateProgressImage.ProgressSize)GetValue(IndeterminateProgressImage.ProgressImageSizeProperty);
			}
			set
			{
				SetValue(IndeterminateProgressImage.ProgressImageSizeProperty, value);
			}
		}
		public IndeterminateProgressImage()
		{
			InitializeComponent();
		    return;
		}
		public static void OnProgressImageSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			IndeterminateProgressImage inProgressImg = sender as IndeterminateProgressImage;
			if (inProgressImg != null)
			{
				IndeterminateProgressImage.ProgressSize newValue = (IndeterminateProgressImage.ProgressSize)e.NewValue;
				IndeterminateProgressImage.ProgressSize oldValue = (IndeterminateProgressImage.ProgressSize)e.OldValue;
				inProgressImg.OnProgressImageSizeChanged(newValue, oldValue);
			}
		}
		private void OnProgressImageSizeChanged(IndeterminateProgressImage.ProgressSize newValue, IndeterminateProgressImage.ProgressSize oldValue)
		{
			if (newValue == IndeterminateProgressImage.ProgressSize.Normal)
			{
				// Normal uses 22 by 22 and Big uses 68 by 68, each with its own image from the
				// CleanMyPC assembly's resources.
				Width = Height = 22.0;
                Source = new BitmapImage(new Uri("/CleanMyPC;Component/Images/ProgressIndicatorFixSizeNormal.png", UriKind.Relative));
			}
			else if (newValue == IndeterminateProgressImage.ProgressSize.Big)
			{
                Width = Height = 68.0;
                Source = new BitmapImage( new Uri( "/CleanMyPC;Component/Images/ProgressIndicatorFixSizeBig.png", UriKind.Relative ) );
			}
			return;
		}
		private void RotatedImg_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool? isVisible = e.NewValue as bool?;
			bool? hidden = false;
			// This branch is taken only when the new value is a non-null false, meaning the image
			// has become hidden; any other value starts the rotation.
			if (isVisible.GetValueOrDefault() == hidden.GetValueOrDefault() & isVisible != null)
			{
                ((Storyboard)this.Resources["RotationStoryboard"]).Stop(this);
                ((Storyboard)this.Resources["RotationStoryboard"]).Remove(this);
			}
			else
			{
                ((Storyboard)this.Resources["RotationStoryboard"]).Begin(this, HandoffBehavior.SnapshotAndReplace, true);
			}
			return;
		}
		private void RotatedImg_Loaded(object sender, RoutedEventArgs e)
		{
		    return;
		}
	}
}
