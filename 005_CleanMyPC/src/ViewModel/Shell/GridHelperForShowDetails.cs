/*
 * Mirrors the Opacity and Visibility of a Grid into the bindable OpacityBorder and
 * VisibilityBorder properties. The Loaded handler copies both current values once. It then uses
 * DependencyPropertyDescriptor to subscribe to later changes on that grid, and the two private
 * handlers copy each new value into the matching property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
	public class GridHelperForShowDetails : ViewModelBase, IGridHelperForShowDetails
	{
		public double OpacityBorder
		{
			get
			{
				return this.opacityBorder;
			}
			set
			{
				this.opacityBorder = value;
				base.RaisePropertyChanged("OpacityBorder");
			}
		}

		public Visibility VisibilityBorder
		{
			get
			{
				return this.visibilityBorder;
			}
			set
			{
				this.visibilityBorder = value;
				base.RaisePropertyChanged("VisibilityBorder");
			}
		}

		public void ShowDetailsGridOnLoaded(object sender, RoutedEventArgs e)
		{
			Grid grid = sender as Grid;
			if (grid != null)
			{
				// The values are copied here first because AddValueChanged reports only changes
				// made after subscribing, not the value the grid already has.
				this.VisibilityBorder = grid.Visibility;
				this.OpacityBorder = grid.Opacity;
				System.ComponentModel.DependencyPropertyDescriptor opacityDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.OpacityProperty, typeof(Grid));
				if (opacityDescriptor != null)
				{
					opacityDescriptor.AddValueChanged((Grid)sender, new EventHandler(this.OpacityChanged));
				}
				System.ComponentModel.DependencyPropertyDescriptor visibilityDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.VisibilityProperty, typeof(Grid));
				if (visibilityDescriptor != null)
				{
					visibilityDescriptor.AddValueChanged((Grid)sender, new EventHandler(this.VisibilityChanged));
				}
			}
		}

		private void VisibilityChanged(object sender, EventArgs e)
		{
			Grid grid = sender as Grid;
			if (grid != null)
			{
				this.VisibilityBorder = grid.Visibility;
			}
		}

		/// <summary>
		/// The handler ignores a sender that is not a Grid, so the property keeps its last value.
		/// </summary>
		private void OpacityChanged(object sender, EventArgs e)
		{
			Grid grid = sender as Grid;
			if (grid != null)
			{
				this.OpacityBorder = grid.Opacity;
			}
		}

		private double opacityBorder;

		/// <summary>
		/// The default is Collapsed, and opacity starts at 0, so anything bound here stays hidden
		/// until a grid has loaded and its state has been copied.
		/// </summary>
		private Visibility visibilityBorder = Visibility.Collapsed;
	}
}
