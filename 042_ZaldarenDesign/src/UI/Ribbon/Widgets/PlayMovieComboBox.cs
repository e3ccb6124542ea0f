using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// The ribbon's combo box of how a video starts (or a web object loads): one row for each mode
/// that its <see cref="IPlayMovie"/> supports, the current mode checked; picking a row writes the
/// mode back. Built on the pattern of <see cref="RibbonBrowserControlsComboBox"/>.
/// </summary>
public sealed class PlayMovieComboBox : RibbonComboBox
{
    private readonly IPlayMovie playMovie;
    private bool updating;

    public PlayMovieComboBox(IPlayMovie playMovie) : base()
    {
        this.playMovie = playMovie;

        DisplaySize = new Size(145, 22);

        foreach (PlayMovie mode in Enum.GetValues(typeof(PlayMovie)))
        {
            if (mode != PlayMovie.Custom)
            {
                Items.Add(new PlayMovieComboBoxItem(mode));
            }
        }

        DropDownSize = new Size(CalculatedDropDownWidth, Items.Count * 17 + 4);
    }

    protected override Size MeasureCore(RenderingContext context) => new(145, 22);

    /// <summary>
    /// Shows the modes the selection supports and checks the current one.
    /// </summary>
    public void UpdateSelection()
    {
        updating = true;
        try
        {
            PlayMovie current = playMovie.PlayMovie;
            foreach (PlayMovieComboBoxItem item in Items)
            {
                item.Visible = playMovie.SupportsPlayMovieMode(item.PlayMovie);
                item.Checked = item.PlayMovie == current;
                if (item.Checked)
                {
                    SelectedItem = item;
                }
            }
        }
        finally
        {
            updating = false;
        }
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);
        if (updating)
        {
            return;
        }

        if (SelectedItem is PlayMovieComboBoxItem item && playMovie.SupportsPlayMovieMode(item.PlayMovie))
        {
            playMovie.PlayMovie = item.PlayMovie;
        }

        UpdateSelection();
    }

    private sealed class PlayMovieComboBoxItem : GalleryButton
    {
        public PlayMovieComboBoxItem(PlayMovie playMovie)
        {
            MinimumSize = new(150, 13);
            Padding = new WidgetEdges(2, 1, 2, 1);
            PlayMovie = playMovie;
        }

        public PlayMovie PlayMovie { get; }

        public override string Text
        {
            get => CommonUtils.GetLocalizedDescription(PlayMovie);
            set => base.Text = value;
        }
    }
}
