/*
 * Gathers frozen brushes and localized strings for an interstitial view that offers the new
 * trigger workflow or the classic one. All of them are set once in the constructor, and none of
 * the read-only properties change afterward, even though the class derives from
 * NotifyPropertyChangedSource.
 */
using Zaldaren.Wpf;
using System.Windows.Media;
using ElbeLia.Triggers.Properties;
using Zaldaren.Windows.Forms.Metro;
using System.Globalization;
using Colors = Zaldaren.Wpf.Colors;

namespace ElbeLia.Triggers.Internal.View;

sealed class InterstitialResources : NotifyPropertyChangedSource
{
	public Brush WindowOutlineBrush { get; }
	public Brush RestartLabelBrush { get; }
	public string OkText { get; }
	public string RestartRequiredText { get; }
	public string UseNewText { get; }
	public string UseClassicText { get; }
	public string HeaderText { get; }
	public string Content { get; }
	public string ContentFooter { get; }
	public string LearnMoreText { get; }
	public string LearnMoreVideoPath { get; }
	public Brush LearnMoreHoverBrush { get; }
	public Brush LearnMoreNormalBrush { get; }
	public Brush ThumbnailBorderBrush { get; }

	public InterstitialResources()
	{
		// Frozen brushes cannot be modified and can be shared across threads and views.
		LearnMoreNormalBrush = Colors.MakeFrozenBrush(Color.FromRgb(0x54, 0xBB, 0xFF));
		LearnMoreHoverBrush = Colors.MakeFrozenBrush(Color.FromRgb(0x72, 0xD9, 0xFF));
		// The OK label is upper-cased using the current culture's casing rules.
		OkText = Zaldaren.Wpf.Properties.Resources.OK.ToUpper(CultureInfo.CurrentCulture);
		RestartLabelBrush = Colors.MakeFrozenBrush(Color.FromRgb(0xAE, 0xAE, 0xAE));
		ThumbnailBorderBrush = Colors.MakeFrozenBrush(Color.FromRgb(0xEE, 0xEE, 0xEE));
		// The outline color is read from the current Metro theme's color table once, at
		// construction, so a later theme change does not reach this instance.
		WindowOutlineBrush = MetroTheme.ColorTable.GridListBorderOuterColor.MakeFrozenBrush();
		RestartRequiredText = Resources.RestartRequired;
		UseClassicText = Resources.StickWithClassicWorkflow;
		UseNewText = Resources.UseTheNewTriggerWorkflow;
		HeaderText = Resources.NewTriggerWizardAndPanel;
		Content = Resources.InterstitialContent;
		ContentFooter = Resources.InterstitialContentFooter;
		LearnMoreText = Resources.LearnMoreAboutTheNewWorkflow;
		LearnMoreVideoPath = Resources.LearnMoreVideoPath;
	}
}
