/*
 * Defines the fixed project tab, which can't be closed: its stock image, fonts and upper-cased
 * title are set in the constructor. DrawQuickTab paints a white tile and narrows bounds to the
 * rectangle where the caller draws the image.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Design.Controls;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Commands.Ribbon;
using System.ComponentModel;
using Zaldaren.Configuration;

using Zaldaren.Resources;
using Zaldaren.Drawing;

namespace Zaldaren.Design.UI;

public sealed class ProjectTabPage : CustomTabPage
{
	[Browsable(false)]
	public override Image Thumbnail => StockResources.GetSharedImage("ProjectView15x14.png");

	/// <summary>
	/// Paints the tile, then returns through bounds a rectangle of the image's size centred in it:
	/// a 40 by 30 tile and a 16 by 14 image give (12, 8, 16, 14) relative to the tile's origin.
	/// </summary>
	public override void DrawQuickTab(Graphics g, Image image, ref Rectangle bounds)
	{
		g.FillRectangle(Brushes.White, bounds);
		g.DrawRectangle(Pens.GhostWhite, bounds.Left, bounds.Top, bounds.Width - 1, (bounds.Height - 1));
		bounds = new Rectangle(bounds.Left + ((bounds.Width - image.Width) / 2), bounds.Top + ((bounds.Height - image.Height) / 2), image.Width, image.Height);
	}

	public override bool IsEmpty => false;

	public ProjectTabPage()
	{
		TabImage = StockResources.GetSharedImage("ProjectView15x14.png");
		BackColor = MetroTheme.ColorTable.WindowColor;
		CanClose = false;

		// With this feature on, the tab also can't be pinned and has a fixed width of 100.
		if (Features.SlideTabImprovements.IsAvailable(false))
		{
			CanPin = false;
			TabWidth = 100;
		}

		Font = new DeviceIndependentFont(MetroTheme.Fontname, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 1);
		TabFont = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 1);

		Name = "tabPageProject";
		Text = Properties.Resources.ProjectShortcutCommandToolTipTitle.ToUpper(CultureInfo.CurrentUICulture);
	}
}
