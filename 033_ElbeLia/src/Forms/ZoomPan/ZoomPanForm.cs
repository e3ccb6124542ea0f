/*
 * Hosts the zoom-and-pan editor as a modeless dialog, with at most one instance open at a time,
 * held in a static field. Show either builds the dialog and passes the slide, stage and slide view
 * straight through to the embedded ZoomPanControl, or brings the existing dialog to the front.
 * When it builds the dialog, Show also makes sure the slide has a zoom pan to edit. Closing the
 * dialog disposes the instance and clears the field, so the next Show builds a fresh one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElbeLia.Controls;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.ZoomPan;

public sealed class ZoomPanForm : BaseDialogForm
{
    /// <summary>
    /// The open dialog, or null when none is shown; set by Show and cleared in current_FormClosed.
    /// </summary>
    static ZoomPanForm current;
    readonly IContainer components;
    ZoomPanControl zoomPanControl;

    public ZoomPanForm()
    {
        // InitializeComponent must run first because Slide, Stage and SlideView forward to
        // zoomPanControl, which it creates; the object initializer in Show runs only after this
        // constructor returns.
        InitializeComponent();
        Text = Resources.ZoomAndPan;
        // Only a close button is offered: OK is hidden, and Cancel is relabelled and wired to
        // Close.
        okButton.Hide();
        cancelButton.Text = Zaldaren.Resources.Properties.Resources.CloseButtonText;
        cancelButton.Click += cancelButton_Click;
    }

    void cancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    public static void Show(IStorylineZoomPanSlideBase s, exStage stage, exSlideView slideView)
    {
        if (current == null)
        {
            current = new ZoomPanForm
            {
                Stage = stage,
                SlideView = slideView,
                Slide = s
            };
            // A slide with no current zoom pan gets one inserted at its static zoom pan bounds, so
            // the editor opens with a rectangle to edit.
            if (s.CurrentZoomPan == null)
            {
                s.InsertZoomPan(s.StaticZoomPanBounds);
            }
            current.FormClosed += current_FormClosed;
            current.Show();
        }
        else
        {
            current.Activate();
        }
    }

    static void current_FormClosed(object sender, FormClosedEventArgs e)
    {
        // The instance is disposed and the field cleared, so a later Show creates a new dialog
        // instead of activating a closed one.
        current.Dispose();
        current = null;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IStorylineZoomPanSlideBase Slide
    {
        get => zoomPanControl.Slide;
        set => zoomPanControl.Slide = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public exStage Stage
    {
        get => zoomPanControl.Stage;
        set => zoomPanControl.Stage = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public exSlideView SlideView
    {
        get => zoomPanControl.SlideView;
        set => zoomPanControl.SlideView = value;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Focus goes to the zoom pan control on load, so keyboard input reaches the editor rather
        // than the bottom buttons.
        ActiveControl = zoomPanControl;
        zoomPanControl.Focus();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(ZoomPanForm));
        zoomPanControl = new ZoomPanControl();
        bottomPanel.SuspendLayout();
        SuspendLayout();
        bottomPanel.Location = new System.Drawing.Point(0, 412);
        bottomPanel.Size = new System.Drawing.Size(715, 43);
        cancelButton.Location = new System.Drawing.Point(628, 10);
        okButton.Location = new System.Drawing.Point(548, 10);
        learnMoreLabel.Size = new System.Drawing.Size(200, 24);
        zoomPanControl.AllowHitTest = true;
        zoomPanControl.BackColor = System.Drawing.Color.Transparent;
        zoomPanControl.ForeColor = System.Drawing.Color.Black;
        zoomPanControl.Location = new System.Drawing.Point(8, 61);
        zoomPanControl.Name = "zoomPanControl";
        zoomPanControl.Size = new System.Drawing.Size(695, 342);
        zoomPanControl.Slide = null;
        zoomPanControl.TabIndex = 2;
        zoomPanControl.ZoomValue = 0F;
        ClientSize = new System.Drawing.Size(715, 455);
        Controls.Add(zoomPanControl);
        Name = "ZoomPanForm";
        Text = "ZoomPanForm";
        Controls.SetChildIndex(zoomPanControl, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
