/*
 * Menu command that lists favorite slides. CreateContextMenu collects every favorite slide from
 * all scenes, sorts the slides by display name and adds one item per slide. When there are none,
 * it adds a single disabled placeholder item instead. Clicking an item shows that slide through
 * ProjectNavigator. OnUpdate keeps the command enabled and visible and repaints the tab control.
 */
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using System;
using System.Linq;

namespace Zaldaren.Design.Commands;

[CommandAttribute("NavigateFavorite")]
public sealed class NavigateFavoriteCommand : BaseCommand
{
	public NavigateFavoriteCommand()
	{
		// Events are listed only when the slide tab improvements feature is available; otherwise
		// ProjectEvent.None is used.
		Events = Features.SlideTabImprovements.IsAvailable() ? ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged : ProjectEvent.None;
	}

	public override string Text => string.Empty;

	public override string ToolTipTitle => string.Empty;

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		Enabled = true;
		Visible = true;

		MainForm?.TabControl?.Invalidate();
	}

	public System.Windows.Forms.ContextMenuStrip CreateContextMenu()
	{
		System.Windows.Forms.ContextMenuStrip cms = new()
		{
			ShowImageMargin = false
		};
 
		// Slides from all scenes are flattened, filtered to favorites and ordered by DisplayName.
		// For example, favorites named Intro and End from two scenes appear as End, then Intro.
		foreach (ISlide slide in ProjectProvider.Current.GetAllScenes().SelectMany(scene => scene.Slides).Where(slide => slide.IsFavorite).OrderBy(slide => slide.DisplayName))
		{
			System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new()
			{
				Tag = slide,
				Text = slide.DisplayName
			};
			toolStripMenuItem.Click += ToolStripMenuItemClick;
			cms.Items.Add(toolStripMenuItem);
		}

		// Without this placeholder the menu would open empty; the disabled item shows the
		// no-favorites text instead.
		if (cms.Items.Count == 0)
		{
			cms.Items.Add(new System.Windows.Forms.ToolStripMenuItem
			{
				Text = Properties.Resources.NoFavoriteSlides,
				Enabled = false
			});
		}

		return cms;
	}

	private void ToolStripMenuItemClick(object? sender, EventArgs e)
	{
		if (sender is System.Windows.Forms.ToolStripItem tsi)
		{
			if (tsi.Tag is ISlide slide)
			{
				// The slide stored in Tag is passed straight to ShowSlide with the flags true and
				// false.
				ProjectNavigator.ShowSlide(slide, true, false);
			}
		}
	}
}
