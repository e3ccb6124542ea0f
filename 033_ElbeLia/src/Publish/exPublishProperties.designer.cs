using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElbeLia.Publish;

/// <summary>
/// Designer class for the exPublishProperties control.
/// </summary>
partial class exPublishProperties
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        if (disposing)
        {
            onTargetSetStateSubscription?.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(exPublishProperties));
            this.panelBottom = new PanelEx();
            this.linkLabelTrackingOptionsInfo = new MetroLinkLabel();
            this.linkLabelTracking = new MetroLinkButton();
            this.labelTracking = new MetroLabel();
            this.panelMain = new PanelEx();
            this.linkLabelPlayer = new MetroLinkButton();
            this.labelPlayer = new MetroLabel();
            this.linkLabelQuality = new MetroLinkButton();
            this.labelQuality = new MetroLabel();
            this.panelMiddle = new PanelEx();
            this.linkLabelPublish = new MetroLinkButton();
            this.labelPublish = new MetroLabel();
            this.panelFormats = new PanelEx();
            this.linkLabelHtml5Info = new MetroLinkLabel();
            this.linkLabelFormats = new MetroLinkButton();
            this.labelFormats = new MetroLabel();
            this.linkLabelModernPlayerInfo = new MetroLinkLabel();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelFormats.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.linkLabelTrackingOptionsInfo);
            this.panelBottom.Controls.Add(this.linkLabelTracking);
            this.panelBottom.Controls.Add(this.labelTracking);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // linkLabelTrackingOptionsInfo
            // 
            resources.ApplyResources(this.linkLabelTrackingOptionsInfo, "linkLabelTrackingOptionsInfo");
            this.linkLabelTrackingOptionsInfo.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelTrackingOptionsInfo.Name = "linkLabelTrackingOptionsInfo";
            // 
            // linkLabelTracking
            // 
            resources.ApplyResources(this.linkLabelTracking, "linkLabelTracking");
            this.linkLabelTracking.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelTracking.Name = "linkLabelTracking";
            // 
            // labelTracking
            // 
            resources.ApplyResources(this.labelTracking, "labelTracking");
            this.labelTracking.Name = "labelTracking";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.linkLabelModernPlayerInfo);
            this.panelMain.Controls.Add(this.linkLabelPlayer);
            this.panelMain.Controls.Add(this.labelPlayer);
            this.panelMain.Controls.Add(this.linkLabelQuality);
            this.panelMain.Controls.Add(this.labelQuality);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // linkLabelPlayer
            // 
            resources.ApplyResources(this.linkLabelPlayer, "linkLabelPlayer");
            this.linkLabelPlayer.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelPlayer.Name = "linkLabelPlayer";
            // 
            // labelPlayer
            // 
            resources.ApplyResources(this.labelPlayer, "labelPlayer");
            this.labelPlayer.Name = "labelPlayer";
            // 
            // linkLabelQuality
            // 
            resources.ApplyResources(this.linkLabelQuality, "linkLabelQuality");
            this.linkLabelQuality.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelQuality.Name = "linkLabelQuality";
            // 
            // labelQuality
            // 
            resources.ApplyResources(this.labelQuality, "labelQuality");
            this.labelQuality.Name = "labelQuality";
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.linkLabelPublish);
            this.panelMiddle.Controls.Add(this.labelPublish);
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.Name = "panelMiddle";
            // 
            // linkLabelPublish
            // 
            resources.ApplyResources(this.linkLabelPublish, "linkLabelPublish");
            this.linkLabelPublish.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelPublish.Name = "linkLabelPublish";
            // 
            // labelPublish
            // 
            resources.ApplyResources(this.labelPublish, "labelPublish");
            this.labelPublish.Name = "labelPublish";
            // 
            // panelFormats
            // 
            this.panelFormats.Controls.Add(this.linkLabelHtml5Info);
            this.panelFormats.Controls.Add(this.linkLabelFormats);
            this.panelFormats.Controls.Add(this.labelFormats);
            resources.ApplyResources(this.panelFormats, "panelFormats");
            this.panelFormats.Name = "panelFormats";
            // 
            // linkLabelHtml5Info
            // 
            resources.ApplyResources(this.linkLabelHtml5Info, "linkLabelHtml5Info");
            this.linkLabelHtml5Info.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelHtml5Info.Name = "linkLabelHtml5Info";
            // 
            // linkLabelFormats
            // 
            resources.ApplyResources(this.linkLabelFormats, "linkLabelFormats");
            this.linkLabelFormats.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelFormats.Name = "linkLabelFormats";
            // 
            // labelFormats
            // 
            resources.ApplyResources(this.labelFormats, "labelFormats");
            this.labelFormats.Name = "labelFormats";
            // 
            // linkLabelModernPlayer
            // 
            resources.ApplyResources(this.linkLabelModernPlayerInfo, "linkLabelModernPlayer");
            this.linkLabelModernPlayerInfo.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelModernPlayerInfo.Name = "linkLabelModernPlayer";
            // 
            // exPublishProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelFormats);
            this.Name = "exPublishProperties";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelMiddle.ResumeLayout(false);
            this.panelMiddle.PerformLayout();
            this.panelFormats.ResumeLayout(false);
            this.panelFormats.PerformLayout();
            this.ResumeLayout(false);
    }

    #endregion

    private PanelEx panelBottom;
    private PanelEx panelMain;
    private MetroLabel labelTracking;
    private MetroLinkButton linkLabelQuality;
    private MetroLabel labelQuality;
    private MetroLinkButton linkLabelPlayer;
    private MetroLabel labelPlayer;
    private MetroLinkButton linkLabelTracking;
    private PanelEx panelMiddle;
    /// <summary>
    /// LinkLabel to handle when the publish scope is updated
    /// </summary>
    protected Zaldaren.Windows.Forms.Metro.MetroLinkButton linkLabelPublish;
    private MetroLabel labelPublish;

    private PanelEx panelFormats;
    private MetroLinkButton linkLabelFormats;
    private MetroLabel labelFormats;
    private MetroLinkLabel linkLabelHtml5Info;
    private MetroLinkLabel linkLabelTrackingOptionsInfo;
    private MetroLinkLabel linkLabelModernPlayerInfo;
}
