/*
 * Supplies fixed offsets, paddings and brushes for drawing drag adorners in the triggers list.
 */
using System.Windows.Media;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using DrawingColor = System.Drawing.Color;

namespace ElbeLia.Triggers.Internal.View;

class DragAdornerViewConstants : IDragAdornerViewConstants
{
	public int ParentContainerRightMargin => 22;

	public int DragAdornerBrushLeftOffset => -10;

	public int DragAdornerBrushRightOffset => -21;

	/// <summary>
	/// Each read builds a fresh frozen brush, and HighlightBrush is a new unfrozen brush at 0.78
	/// opacity on every read.
	/// </summary>
	public Brush DropHoleBrush => TriggersListStyles.DropItemCoverColor.MakeFrozenBrush();

	public Brush DropLineBrush => TriggersListStyles.DropLineColor.MakeFrozenBrush();

	public Brush HighlightBrush => new SolidColorBrush(TriggersListStyles.SelectedBackColor.ToWpfColor()) 
	{ 
		Opacity = 0.78
	};

	public int DraggedItemCoveringHeightPadding => 7;

	public int DraggedItemCoveringWidthPadding => 0;

	public GeneralTransform DraggedItemCoveringTransform => new TranslateTransform(-17, 0);
}
