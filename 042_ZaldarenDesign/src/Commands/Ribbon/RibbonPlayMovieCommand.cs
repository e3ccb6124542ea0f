/*
 * Ribbon combo box for choosing how the selected video starts playing. The command also implements
 * IPlayMovie, reading and writing the play mode directly on the formatting context, and it passes
 * itself to the combo box as that source. The label and tooltip switch to load wording for web
 * videos.
 */
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPlayMovieCommand : RibbonAnimationBase, IRibbonWidgetCommand, IPlayMovie
{
	private PlayMovieComboBox combobox;

	public override string Text
	{
		get
		{
			IVideoShape video = FormatterContext.Video;
			if (video != null && video.IsWebObject)
			{
				return Zaldaren.Design.Properties.Resources.LoadVideoColon;
			}
			return Zaldaren.Design.Properties.Resources.PlayVideoColon;
		}
	}

	public override string ToolTipTitle
	{
		get
		{
			IVideoShape video = FormatterContext.Video;
			// Order matters here. An enabled command with a video always gets the play tooltip, so
			// the web-object tooltip appears only while the command is disabled.
			if (base.Enabled && video != null)
			{
				return Zaldaren.Resources.Properties.Resources.PlayVideoToolTip;
			}
			if (video != null && video.IsWebObject)
			{
				return Zaldaren.Resources.Properties.Resources.LoadVideoWhenClickedTooltip;
			}
			return Zaldaren.Design.Properties.Resources.PlayVideoToolTipTitle;
		}
	}

	/// <summary>
	/// Built on the first read; later reads return the same instance.
	/// </summary>
	public PlayMovieComboBox ComboBox
	{
		get
		{
			PlayMovieComboBox playMovieComboBox;
			if ((playMovieComboBox = combobox) == null)
			{
				PlayMovieComboBox obj = (combobox = new PlayMovieComboBox(this){ Command = this });
				playMovieComboBox = obj;
			}
			return playMovieComboBox;
		}
	}

	public WidgetBase Widget => ComboBox;

	PlayMovie IPlayMovie.PlayMovie
	{
		get
		{
			return FormatterContext.PlayMovie;
		}
		set
		{
			FormatterContext.PlayMovie = value;
		}
	}

	internal RibbonPlayMovieCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Movie);
		base.QuickAccessKey = "U";
	}

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		// The base update sets Enabled first. The steps below can only narrow it, never turn it
		// back on.
		base.OnUpdate();
		if (combobox != null)
		{
			// Skipped when the combo box has not been created yet, so an update never builds it.
			combobox.UpdateSelection();
		}
		if (base.Enabled)
		{
			IVideoShape video = FormatterContext.Video;
			// Stays enabled only for a video displayed in the slide that is not a web object.
			base.Enabled = video != null && video.VideoDisplayMode == VideoDisplayMode.InSlide && !video.IsWebObject;
		}
		Refresh();
	}

	bool IPlayMovie.SupportsPlayMovieMode(PlayMovie mode)
	{
		return true;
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
