/*
 * Fills the preview side panel for the selected team slides item from an ITeamSlidesItemPreview
 * model. The constructor builds the controls, registers UpdateTeamSlidesPreview as the base
 * class's UpdateAction and runs it once, so the labels hold data before any later update.
 */
using System.Reactive.Disposables;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed partial class TeamSlidesItemPreview : Preview<string>
{
    public TeamSlidesItemPreview(ITeamSlidesItemPreview preview, ISelection<string> selection, IMetroColorTable colorTable) : base(preview, selection, colorTable)
    {
        this.InitializeComponent();
        this.UpdateAction = this.UpdateTeamSlidesPreview;
        this.linkLabelFolder.Initialize(preview.LinkLabelFolder);
        // Must follow InitializeComponent, because the update writes to the labels that
        // InitializeComponent creates.
        this.UpdateTeamSlidesPreview();
    }

    private ITeamSlidesItemPreview PreviewModel => (ITeamSlidesItemPreview)base.PreviewModel;

    /// <summary>
    /// Width inside panelTop's horizontal padding; with the designer's 17 pixels on each side, a
    /// 300-pixel panel gives 266.
    /// </summary>
    private int UsableWidth => this.panelTop.Width - this.panelTop.Padding.Left - this.panelTop.Padding.Right;

    private void UpdateTeamSlidesPreview()
    {
        this.labelName.Text = this.PreviewModel.DisplayName;
        this.labelAuthorName.Text = this.PreviewModel.AuthorName;
        // Blank author, updated-on and description labels are hidden so the Top-docked stack
        // closes up around them.
        this.labelAuthorName.Visible = !string.IsNullOrWhiteSpace(this.labelAuthorName.Text);
        this.labelUpdatedOn.Text = this.PreviewModel.UpdatedOn;
        this.labelUpdatedOn.Visible = !string.IsNullOrWhiteSpace(this.labelUpdatedOn.Text);
        this.labelSlideCountAndDimensions.Text = this.PreviewModel.SlideCountAndDimensions;
        this.labelDescription.Text = this.PreviewModel.Description;
        this.labelDescription.Visible = !string.IsNullOrWhiteSpace(this.labelDescription.Text);
        // A height of 0 leaves the height unlimited, so the auto-sized description wraps at the
        // usable width instead of growing past the panel.
        this.labelDescription.MaximumSize = new System.Drawing.Size(this.UsableWidth, 0);
        // Top docking places the control at the back of the z-order first; sending these to the
        // back from last to first puts labelName at the top and the description at the bottom.
        this.labelDescription.SendToBack();
        this.labelSlideCountAndDimensions.SendToBack();
        this.labelUpdatedOn.SendToBack();
        this.linkLabelFolder.SendToBack();
        this.labelAuthorName.SendToBack();
        this.labelName.SendToBack();
    }
}
