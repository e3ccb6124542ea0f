using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Combo box for whether the selected video shows its controls and, for the unified player, in which theme.
/// </summary>
public sealed class RibbonShowVideoControlsCommand : RibbonAnimationBase, IRibbonWidgetCommand
{
	private VideoControlsComboBox combobox;

	public override string Text => Properties.Resources.RibbonShowVideoControlsText;

	public override string ToolTipTitle => Properties.Resources.RibbonShowVideoControlsToolTip;

	public VideoControlsComboBox ComboBox
	{
		get
		{
			if (combobox == null)
			{
				combobox = new VideoControlsComboBox { Command = this };
				combobox.VideoDropdownSelected += OnVideoDropdownSelected;
			}
			return combobox;
		}
	}

	public WidgetBase Widget => ComboBox;

	private void OnVideoDropdownSelected(object sender, TypedEventArgs<VideoControlsSetting> e)
	{
		if (e.Value == null || IsUpdating)
		{
			return;
		}
		FormatterContext.ShowMovieControls = e.Value.ShowControls;
		FormatterContext.VideoControlTheme = e.Value.ControlTheme;
	}

	protected override void OnUpdate()
	{
		Visible = true;
		IVideoShape video = FormatterContext.Video;
		Enabled = video != null;
		if (combobox != null && video != null)
		{
			combobox.PlayerType = ProjectProvider.Current?.PlayerData?.PlayerType;
			combobox.ControlsSetting = new VideoControlsSetting(FormatterContext.ShowMovieControls, FormatterContext.VideoControlTheme);
		}
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing && combobox != null)
		{
			combobox.Dispose();
			combobox = null;
		}
	}
}
