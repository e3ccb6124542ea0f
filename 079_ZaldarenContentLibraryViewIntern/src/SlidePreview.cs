/*
 * Shows a slide's description, its type description and an optional link in a preview panel built
 * on the Preview base. The constructor builds and rearranges the controls and hooks the link's
 * click. It then hands the base an update callback and runs that callback once. Clicking the link
 * asks the slide preview model to open the subscription page, and dispose removes that handler.
 */
#region

using System;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Configuration;

#endregion

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class SlidePreview : Preview<ISlideMeta>
{
    /// <summary>
    /// Kept typed so the lock-label state, the link text and the subscription call need no cast of
    /// PreviewModel.
    /// </summary>
    private readonly ISlidePreview slidePreview;

    public SlidePreview(ISlidePreview slidePreview, ISelection selection, IMetroColorTable colorTable, IBuildConfiguration buildConfiguration)
        : base(slidePreview, selection, colorTable)
    {
        this.slidePreview = slidePreview;
        // Must run before RegisterForEvents and UpdateSlidePreview, which use the labels created
        // here.
        InitializeComponent();
        RegisterForEvents();
        // The base can call this again later to refresh the labels, and the direct call below
        // fills them for the first time.
        UpdateAction = UpdateSlidePreview;
        UpdateSlidePreview();
    }

    #region Event Handling

    private void RegisterForEvents()
    {
        labelOneOrMoreLocked.Click += LabelOneOrMoreLockedOnClick;
    }

    private void UnregisterForEvents()
    {
        labelOneOrMoreLocked.Click -= LabelOneOrMoreLockedOnClick;
    }

    private void LabelOneOrMoreLockedOnClick(object sender, EventArgs eventArgs)
    {
        slidePreview.OpenSubscriptionPage();
    }

    #endregion Event Handling

    #region Other

    private void UpdateSlidePreview()
    {
        // Reads the base's PreviewModel, not the field, and the cast assumes it is an
        // ISlidePreview.
        var preview = (ISlidePreview)PreviewModel;
        labelSlideDescription.Text = preview.SlideDescription;
        labelSlideTypeDescription.Text = preview.SlideTypeDescription;
        UpdateOneOrMoreLockedLabel();
    }

    private void UpdateOneOrMoreLockedLabel()
    {
        // Returns early when the visibility already matches, so the bottom panel is resized only
        // on a real change and repeated calls don't keep growing it.
        if (slidePreview.ShowOneOrMoreLockedLabel == labelOneOrMoreLocked.Visible)
        {
            return;
        }

        labelOneOrMoreLocked.Visible = slidePreview.ShowOneOrMoreLockedLabel;
        // Showing the 40-pixel label grows the bottom panel by 40 and moves it up by 40, so its
        // bottom edge stays in place. Hiding reverses both.
        int heightChange = slidePreview.ShowOneOrMoreLockedLabel
            ? labelOneOrMoreLocked.Height
            : -labelOneOrMoreLocked.Height;

        panelBottom.Height += heightChange;
        panelBottom.Location = new System.Drawing.Point(panelBottom.Location.X, panelBottom.Location.Y - heightChange);
    }
    #endregion Other

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            UnregisterForEvents();
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion Dispose

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        labelSlideDescription = new MetroLabel();

        labelOneOrMoreLocked = new MetroLinkLabel();

        labelSlideTypeDescription = new PreviewLabel(ColorTable);

        SuspendLayout();

        Controls.Remove(panelImage);

        panelImage.Dock = System.Windows.Forms.DockStyle.Top;
        panelImage.Height = 244;

        previewPicture.Padding = new System.Windows.Forms.Padding(15, 15, 15, 15);

        labelName.Dock = System.Windows.Forms.DockStyle.Top;
        labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        labelName.Font = new Zaldaren.Drawing.DeviceIndependentFont(Zaldaren.Windows.Forms.Metro.MetroTheme.SemiLightFontname, 20f);

        labelSlideDescription.Dock = System.Windows.Forms.DockStyle.Top;
        labelSlideDescription.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        labelSlideDescription.Padding = new System.Windows.Forms.Padding(3, 10, 3, 0);
        labelSlideDescription.Height += 30;
        labelSlideDescription.UseMnemonic = false;

        labelOneOrMoreLocked.AutoSize = false;
        labelOneOrMoreLocked.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
        labelOneOrMoreLocked.LabelType = MetroLinkLabelType.Sidebar;
        labelOneOrMoreLocked.Dock = System.Windows.Forms.DockStyle.Top;
        labelOneOrMoreLocked.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        labelOneOrMoreLocked.Height = 40;
        labelOneOrMoreLocked.Visible = false;

        new Zaldaren.Windows.Forms.LinkLabelInfo(slidePreview.OneOrMoreLockedLabelText).InitializeLink(labelOneOrMoreLocked);

        labelSlideTypeDescription.Dock = System.Windows.Forms.DockStyle.Fill;
        labelSlideTypeDescription.TextAlign = System.Drawing.ContentAlignment.TopLeft;
        labelSlideTypeDescription.Font = Zaldaren.Drawing.TextRendererHelper.GetTextRendererDpiSafeFont(Zaldaren.Windows.Forms.Metro.MetroTheme.Fontname, 13);
        labelSlideTypeDescription.Padding = new System.Windows.Forms.Padding(3, 10, 3, 0);
        labelSlideTypeDescription.UseMnemonic = false;

        panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
        panelTop.Padding = new System.Windows.Forms.Padding(17, 0, 17, 0);
        panelTop.Controls.Remove(labelName);
        panelTop.Controls.Add(labelSlideTypeDescription);
        panelTop.Controls.Add(labelSlideDescription);
        panelTop.Controls.Add(labelName);

        panelBottom.Controls.Add(labelOneOrMoreLocked);

        Controls.Add(panelImage);
        ResumeLayout(false);
    }

    private MetroLabel labelSlideDescription;
    private MetroLinkLabel labelOneOrMoreLocked;
    private PreviewLabel labelSlideTypeDescription;
    private System.ComponentModel.IContainer components;

    #endregion Windows Form Designer generated code
}
