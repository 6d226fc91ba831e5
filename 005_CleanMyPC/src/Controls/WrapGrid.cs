/*
 * Lays children out in columns: the first column fills from top to bottom, then the next column
 * starts to its right. Both layout passes take each non-null child's desired size. They then try
 * larger and larger element counts per column through RowsHeightsIfPlaceInOneColumnBy and Sum, and
 * keep the largest count whose stacked row heights still fit the height. A row's height is shared
 * by every column, so items at the same position line up. ArrangeOverride relies on the
 * DesiredSize values set by the measure pass before it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace CleanMyPC.Controls
{
	/// <summary>
	/// WrapGrid chain first elements vertically and then put next group of elements
	/// to the right of the first one. If screen does not have enough space vertically
	/// it put second column outside of screen even if other elements on screen have
	/// empty space at right.
	/// </summary>
	public class WrapGrid : Panel
	{
		public WrapGrid()
		{

		}

		protected override Size MeasureOverride(Size availableSize)
		{
			var children = InternalChildren;
			// The width is unbounded, so children report their natural width. The height is
			// capped. If availableSize.Height is infinite, every count passes the fit test and all
			// children go into one column.
			var childrenAvailableSpace = new Size(double.PositiveInfinity, availableSize.Height);
			int childrenCount = children.Count;
			var desiredWidths = new List<double>(childrenCount);
			var desiredHeights = new List<double>(childrenCount);
			int r, c;
			for (c = 0; c < childrenCount; c++)
			{
				var child = children[c];
				if (child == null)
				{
					continue;
				}
				child.Measure(childrenAvailableSpace);
				var desiredSize = child.DesiredSize;
				desiredWidths.Add(desiredSize.Width);
				desiredHeights.Add(desiredSize.Height);
			}

			int maximumElementsPerColumn;
			double verticalSpaceTakenByElements;
			{
				double previousSpaceTakenValue = 0;
				maximumElementsPerColumn = 0;
				int elementsPerColumn = 1;
				// The count grows from 1 and stops at the first count that fails. The last count
				// that passed, and its total height, are kept.
				while (elementsPerColumn <= desiredHeights.Count)
				{
					var rowsHeights = RowsHeightsIfPlaceInOneColumnBy(elementsPerColumn, desiredHeights);
					double spaceTaken = Sum(rowsHeights);
					// A count fits only when its total is strictly below the available height.
					if (spaceTaken < childrenAvailableSpace.Height)
					{
						maximumElementsPerColumn = elementsPerColumn;
						previousSpaceTakenValue = spaceTaken;
					}
					else
					{
						break;
					}

					elementsPerColumn++;
				}
				if (maximumElementsPerColumn <= 0 && desiredHeights.Count > 0) //maximumElementsPerColumn == 0 if there is not space for a single vertical element
				{
					maximumElementsPerColumn = 1;
					verticalSpaceTakenByElements = childrenAvailableSpace.Height;
				}
				else
				{
					// With no children the loop never runs, so this height is 0 and the panel
					// measures 0 by 0.
					verticalSpaceTakenByElements = previousSpaceTakenValue;
				}
			}

			double horizontalSpaceTakenByElements = 0;
			// Integer division plus one can add an empty trailing column. For example, 6 children
			// at 3 per column give 3 columns, and the third adds 0 width.
			int columnsCount = maximumElementsPerColumn <= 0 ? 0 : ((desiredWidths.Count / maximumElementsPerColumn) + 1);

			for (c = 0; c < columnsCount; c++)
			{
				double maxColumnWidth = 0;
				// Children fill the columns in order, so column c holds the indices from c*k up to
				// c*k+k-1. lastElementIndex is the first of these.
				int lastElementIndex = c * maximumElementsPerColumn;
				for (r = 0; r < maximumElementsPerColumn && lastElementIndex + r < desiredWidths.Count; r++)
				{
					maxColumnWidth = System.Math.Max(maxColumnWidth, desiredWidths[lastElementIndex + r]);
				}

				horizontalSpaceTakenByElements += maxColumnWidth;
			}

			return new Size(
				width: horizontalSpaceTakenByElements,
				height: verticalSpaceTakenByElements
			 );
		}

		/// <summary>
		/// Row r collects elements r, r+k, r+2k and so on, one from each column, and takes the
		/// tallest height. For example, heights 10,20,30,40 with k=2 give rows of max(10,30)=30 and
		/// max(20,40)=40, for a total of 70.
		/// </summary>
		private List<double> RowsHeightsIfPlaceInOneColumnBy(int elementsPerColumn, List<double> desiredHeights)
		{
			var rowsHeights = new List<double>();
			for (int r = 0; r < elementsPerColumn; r++)
			{
				double maxRowHeight = 0;

				for (int i = r; i < desiredHeights.Count; i += elementsPerColumn)
				{
					maxRowHeight = System.Math.Max(maxRowHeight, desiredHeights[i]);
				}
				rowsHeights.Add(maxRowHeight);
			}

			return rowsHeights;
		}

		private double Sum(List<double> values)
		{
			double result = 0;

			for (int i = 0; i < values.Count; i++)
			{
				result += values[i];
			}

			return result;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			var children = InternalChildren;
			int childrenCount = children.Count;
			var desiredWidths = new List<double>(childrenCount);
			var desiredHeights = new List<double>(childrenCount);
			// elementsToMove stays index-aligned with the size lists because null children are
			// skipped in both.
			var elementsToMove = new List<UIElement>(childrenCount);
			int r, c;
			for (c = 0; c < childrenCount; c++)
			{
				var child = children[c];
				if (child == null)
				{
					continue;
				}
				elementsToMove.Add(child);
				var desiredSize = child.DesiredSize;
				desiredWidths.Add(desiredSize.Width);
				desiredHeights.Add(desiredSize.Height);
			}

			int maximumElementsPerColumn;
			{
				maximumElementsPerColumn = 0;
				var columnRowsHeights = new List<double>();
				int elementsPerColumn = 1;
				while (elementsPerColumn <= desiredHeights.Count)
				{
					var rowsHeights = RowsHeightsIfPlaceInOneColumnBy(elementsPerColumn, desiredHeights);
					double spaceTaken = Sum(rowsHeights);
					// Here a total equal to the final height still counts as a fit.
					if (spaceTaken <= finalSize.Height)
					{
						maximumElementsPerColumn = elementsPerColumn;
						columnRowsHeights = rowsHeights;
					}
					else
					{
						// Even one element per column overflows. The k=1 row height, which is the
						// tallest child, is kept so the forced single-row layout still has a
						// height for its cells.
						if (elementsPerColumn == 1)
						{
							columnRowsHeights = rowsHeights;
						}
						break;
					}

					elementsPerColumn++;
				}
				if (maximumElementsPerColumn <= 0 && desiredHeights.Count > 0) //maximumElementsPerColumn == 0 if there is not space for a single vertical element
				{
					maximumElementsPerColumn = 1;
				}

				// The rectangle starts at the top-left corner. X advances by each column's width
				// and is never reset.
				var nextElementRect = new Rect(finalSize);
				int columnsCount = maximumElementsPerColumn <= 0 ? 0 : ((desiredWidths.Count / maximumElementsPerColumn) + 1);

				for (c = 0; c < columnsCount; c++)
				{
					double maxColumnWidth = 0;
					int lastElementIndex = c * maximumElementsPerColumn;
					for (r = 0; r < maximumElementsPerColumn && lastElementIndex + r < desiredWidths.Count; r++)
					{
						maxColumnWidth = System.Math.Max(maxColumnWidth, desiredWidths[lastElementIndex + r]);
					}
					nextElementRect.Width = maxColumnWidth;

					// Each column starts again at the top. The shared row heights make the cells
					// line up across columns.
					nextElementRect.Y = 0;

					for (r = 0; r < maximumElementsPerColumn && lastElementIndex + r < desiredWidths.Count; r++)
					{
						nextElementRect.Height = columnRowsHeights[r];

						elementsToMove[lastElementIndex + r].Arrange(nextElementRect);
						nextElementRect.Y += columnRowsHeights[r];
					}
					nextElementRect.X += maxColumnWidth;
				}
			}

			// The full given size is reported whatever width the columns use, so columns past the
			// right edge are still arranged there.
			return finalSize;
		}
	}

}
