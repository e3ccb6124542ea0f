/*
 * Lays out a preview pane with a name label at the top, an image in the middle and an accept
 * button at the bottom. A link label for locked content appears above the button only when needed.
 * The pane is refreshed from the preview model's Updated event. Painting is suspended for the
 * whole time a selection update is in progress, from Updating until UpdateComplete. Event handlers
 * move to the UI thread when raised elsewhere, and they are unsubscribed on dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal abstract class Preview<T> : BorderedPanel
{
    private readonly IPreview previewModel;
    private readonly ISelection<T> selection;
    private readonly IMetroColorTable colorTable;
    protected System.Windows.Forms.Panel panelBottom;
    private IContainer components;
    protected System.Windows.Forms.Panel panelTop;
    protected System.Windows.Forms.Panel panelImage;
    protected System.Windows.Forms.Panel panelButton;
    protected PreviewLabel labelName;
    protected PreviewPictureBox previewPicture;
    private AcceptButton buttonAccept;
    private MetroLinkLabel labelIncludedWithSubscription;

    protected int BottomPanelIndex => Controls.GetChildIndex(panelBottom);

    /// <summary>
    /// Subclasses set this to refresh their own parts. The base constructor calls UpdatePreview
    /// before any subclass constructor body runs, so the first call always finds this null and
    /// skips it.
    /// </summary>
    protected Action UpdateAction { get; set; }

    protected IPreview PreviewModel => previewModel;

    protected IMetroColorTable ColorTable => colorTable;

    /// <summary>
    /// The order matters here. The fields must be assigned before InitializeComponent, which reads
    /// ColorTable and PreviewModel. The controls must exist before RegisterForEvents and
    /// UpdatePreview touch them.
    /// </summary>
    protected Preview(IPreview preview, ISelection<T> selection, IMetroColorTable colorTable)
    {
        previewModel = preview;
        this.selection = selection;
        this.colorTable = colorTable;
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        InitializeComponent();
        RegisterForEvents();
        UpdatePreview();
    }

    protected void UpdatePreview()
    {
        labelName.Text = PreviewModel.DisplayName;
        UpdateAction?.Invoke();
        UpdateIncludedWithSubscriptionLabel();
    }

    private void RegisterForEvents()
    {
        PreviewModel.Updated += PreviewModelOnUpdated;
        labelIncludedWithSubscription.LinkClicked += LabelIncludedWithSubscriptionOnLinkClicked;
        selection.Updating += SelectionOnUpdating;
        selection.UpdateComplete += SelectionOnUpdateComplete;
    }

    private void UnregisterForEvents()
    {
        PreviewModel.Updated -= PreviewModelOnUpdated;
        labelIncludedWithSubscription.LinkClicked -= LabelIncludedWithSubscriptionOnLinkClicked;
        selection.Updating -= SelectionOnUpdating;
        selection.UpdateComplete -= SelectionOnUpdateComplete;
    }

    /// <summary>
    /// The update is marshalled to the UI thread. An ObjectDisposedException raised after the
    /// control has gone away is ignored.
    /// </summary>
    private void PreviewModelOnUpdated(object sender, EventArgs eventArgs)
    {
        try
        {
            if (InvokeRequired)
                Invoke(new Action(UpdatePreview));
            else
                UpdatePreview();
        }
        catch (ObjectDisposedException)
        {
            // The form may have been closed and disposed
        }
    }

    private void LabelIncludedWithSubscriptionOnLinkClicked(object sender, LinkLabelLinkClickedEventArgs linkLabelLinkClickedEventArgs)
    {
        previewModel.OpenSubscriptionPage();
    }

    /// <summary>
    /// Suspending painting here pairs with the resume in SelectionOnUpdateComplete, so a multi-step
    /// selection change is shown only once it is finished.
    /// </summary>
    private void SelectionOnUpdating(object sender, EventArgs eventArgs)
    {
        if (InvokeRequired)
        {
            Invoke(new Action(DispatchAction));
            return;
        }
        DispatchAction();

        void DispatchAction() => this.SuspendPainting();
    }

    private void SelectionOnUpdateComplete(object sender, EventArgs eventArgs)
    {
        if (InvokeRequired)
        {
            Invoke(new Action(DoUpdateWork));
            return;
        }
        DoUpdateWork();

        void DoUpdateWork()
        {
            this.ResumePainting();
            Invalidate(true);
        }
    }

    /// <summary>
    /// This acts only when the label's visibility has to change. The bottom panel grows by the
    /// label's height and moves up by the same amount, which keeps its bottom edge fixed. For a 20
    /// px label, the height goes from 90 to 110 and Y from 514 to 494, and hiding the label
    /// reverses this.
    /// </summary>
    private void UpdateIncludedWithSubscriptionLabel()
    {
        if (selection.IsLocked == labelIncludedWithSubscription.Visible) return;

        labelIncludedWithSubscription.Visible = selection.IsLocked;

        var offset = selection.IsLocked ? labelIncludedWithSubscription.Height : -labelIncludedWithSubscription.Height;

        panelBottom.Height += offset;
        panelBottom.Location = new Point(panelBottom.Location.X, panelBottom.Location.Y - offset);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Unsubscribing stops model and selection events from reaching a disposed control.
            UnregisterForEvents();
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.panelTop = new System.Windows.Forms.Panel();
        this.panelBottom = new System.Windows.Forms.Panel();
        this.panelImage = new System.Windows.Forms.Panel();
        this.panelButton = new System.Windows.Forms.Panel();
        this.labelName = new PreviewLabel(ColorTable);
        this.buttonAccept = new AcceptButton(PreviewModel.Button);
        this.labelIncludedWithSubscription = new MetroLinkLabel();
        this.previewPicture = new PreviewPictureBox(PreviewModel.Image, ColorTable);
        this.panelTop.SuspendLayout();
        this.panelBottom.SuspendLayout();
        this.panelImage.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelTop
        // 
        this.panelTop.Controls.Add(this.labelName);
        this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelTop.Location = new System.Drawing.Point(0, 0);
        this.panelTop.Name = "panelTop";
        this.panelTop.Size = new System.Drawing.Size(356, 60);
        // 
        // panelBottom
        // 
        this.panelBottom.Controls.Add(this.panelButton);
        this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelBottom.Location = new System.Drawing.Point(0, 514);
        this.panelBottom.Name = "panelBottom";
        this.panelBottom.Size = new System.Drawing.Size(356, 90);
        this.panelBottom.Padding = new System.Windows.Forms.Padding(0, 15, 0, 15);
        // 
        // panelImage
        // 
        this.panelImage.Controls.Add(this.previewPicture);
        this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelImage.Location = new System.Drawing.Point(0, 81);
        this.panelImage.Name = "panelImage";
        this.panelImage.Size = new System.Drawing.Size(356, 333);
        // 
        // labelName
        // 
        this.labelName.Dock = System.Windows.Forms.DockStyle.Fill;
        this.labelName.Name = "labelName";
        this.labelName.Size = new System.Drawing.Size(356, 60);
        this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // buttonAccept
        // 
        this.buttonAccept.Dock = System.Windows.Forms.DockStyle.Fill;
        this.buttonAccept.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.buttonAccept.Name = "buttonAccept";
        this.buttonAccept.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
        this.buttonAccept.Size = new System.Drawing.Size(198, 48);
        this.buttonAccept.TabIndex = 1;
        // 
        // labelIncludedWithSubscription
        // 
        new LinkLabelInfo(Zaldaren.ContentLibrary.Resources.Properties.Resources.IncludedWithASubscriptionToLandara, false, false).InitializeLink(labelIncludedWithSubscription);
        this.labelIncludedWithSubscription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.labelIncludedWithSubscription.LabelType = MetroLinkLabelType.Informational;
        this.labelIncludedWithSubscription.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelIncludedWithSubscription.Padding = new Padding(3, 0, 3, 0);
        this.labelIncludedWithSubscription.Visible = false;

        panelBottom.Controls.Add(labelIncludedWithSubscription);
        // 
        // panelButton
        // 
        this.panelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panelButton.Controls.Add(this.buttonAccept);
        this.panelButton.Height = 50;
        this.panelButton.Padding = new Padding(60, 0, 60, 0);
        // 
        // previewPicture
        // 
        this.previewPicture.Dock = DockStyle.Fill;
        this.previewPicture.Location = new System.Drawing.Point(0, 0);
        this.previewPicture.Name = "previewPicture";
        this.previewPicture.Size = new System.Drawing.Size(356, 373);
        this.previewPicture.TabStop = false;
        this.previewPicture.Padding = new System.Windows.Forms.Padding(30, 20, 30, 20);
        // 
        // Preview
        // 
        this.Controls.Add(panelImage);
        this.Controls.Add(panelBottom);
        this.Controls.Add(panelTop);
        this.Name = "Preview";
        this.Size = new System.Drawing.Size(356, 592);
        this.panelTop.ResumeLayout(false);
        this.panelTop.PerformLayout();
        this.panelBottom.ResumeLayout(false);
        this.panelImage.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
