/*
 * Publish-target panel that keeps three options: a format, a mobile-player flag and an offline
 * flag. SetState reads them from a settings XML string and GetState writes them back. SetState
 * uses the overridable defaults when the XML is empty or has no element for this target's Name,
 * then sets Format to HTML5 on every path before passing the same string to the base class.
 * UpdateParts copies the three values onto Target.PublishTargets, and GetState calls it after
 * writing so the target matches what was saved. Validation may switch the current project to the
 * unified player and reload Properties.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Xml;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Doubles.Xml;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;

namespace Zaldaren.Design.Publish
{
    [ToolboxItem(false)]
    public class PublishMobileTarget : PublishTarget, IMobileTargetProperties
	{
		#region Constructors
		
		protected PublishMobileTarget()
		{
			//Needed for designer support
			this.InitializeComponent();
		}

        /// <summary>
        /// Used when wrapping an existing publish target. Unlike the parameterless constructor, it
        /// also refreshes the languages UI and hides the mobile header and link once the controls
        /// exist.
        /// </summary>
        protected PublishMobileTarget(Zaldaren.Windows.Forms.Publishing.IPublishTarget target)
			: base(target)
		{
			this.InitializeComponent();
			this.UpdateMobileUI();
		}
		#endregion
		#region Protected Member Variables

		protected Windows.Forms.Metro.MetroLabel labelMobile;
		protected Windows.Forms.Metro.MetroLinkLabel linkLabelLearnMore;
		private readonly System.ComponentModel.IContainer components;

		#endregion

		#region Properties

        //The amount to squish up the controls
        protected virtual int ControlOffset
        {
            get { return 0; }
        }

		#endregion

		#region Clean-Up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PublishMobileTarget));
			this.labelMobile = new Windows.Forms.Metro.MetroLabel();
			this.linkLabelLearnMore = new Windows.Forms.Metro.MetroLinkLabel();
			this.SuspendLayout();
			// 
			// buttonMetadata
			// 
			resources.ApplyResources(this.buttonMetadata, "buttonMetadata");
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			// 
			// textBoxDescription
			// 
			resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
			// 
			// labelLocation
			// 
			resources.ApplyResources(this.labelLocation, "labelLocation");
			// 
			// labelProperties
			// 
			resources.ApplyResources(this.labelProperties, "labelProperties");
			// 
			// labelFolder
			// 
			resources.ApplyResources(this.labelFolder, "labelFolder");
			// 
			// textBoxFolder
			// 
			resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			// 
			// panelProperties
			// 
			resources.ApplyResources(this.panelProperties, "panelProperties");
			// 
			// textBoxTitle
			// 
			resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			// 
			// labelProgress
			// 
			resources.ApplyResources(this.labelProgress, "labelProgress");
			// 
			// labelMobile
			// 
			resources.ApplyResources(this.labelMobile, "labelMobile");
			this.labelMobile.LabelType = Windows.Forms.Metro.MetroLabelType.Header;
			this.labelMobile.Name = "labelMobile";
			// 
			// linkLabelLearnMore
			// 
			resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
			this.linkLabelLearnMore.LabelType = Windows.Forms.Metro.MetroLinkLabelType.Normal;
			this.linkLabelLearnMore.Name = "linkLabelLearnMore";
			this.linkLabelLearnMore.TabStop = true;
			this.linkLabelLearnMore.Click += new System.EventHandler(this.linkLabelLearnMore_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.linkLabelLearnMore);
			this.Controls.Add(this.labelMobile);
			this.Name = "PublishMobileTarget";
			this.Controls.SetChildIndex(this.progressBar, 0);
			this.Controls.SetChildIndex(this.labelDescription, 0);
			this.Controls.SetChildIndex(this.textBoxDescription, 0);
			this.Controls.SetChildIndex(this.buttonMetadata, 0);
			this.Controls.SetChildIndex(this.labelLocation, 0);
			this.Controls.SetChildIndex(this.labelProperties, 0);
			this.Controls.SetChildIndex(this.labelFolder, 0);
			this.Controls.SetChildIndex(this.textBoxFolder, 0);
			this.Controls.SetChildIndex(this.buttonBrowse, 0);
			this.Controls.SetChildIndex(this.panelProperties, 0);
			this.Controls.SetChildIndex(this.labelProgress, 0);
			this.Controls.SetChildIndex(this.labelTitle, 0);
			this.Controls.SetChildIndex(this.textBoxTitle, 0);
			this.Controls.SetChildIndex(this.labelMobile, 0);
			this.Controls.SetChildIndex(this.linkLabelLearnMore, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        private void linkLabelLearnMore_Click(object sender, EventArgs e)
        {
            // Opens the in-product help entry identified by the iPad publishing content id.
            InProductContent.OpenHelpLink(InProductContentId.IPadPublishingLink, null);
        }


        #region Implementation

        public override void UpdateParts()
        {
            base.UpdateParts();

            // Pushes this panel's three option values onto the shared publish targets, after the
            // base class has updated its own parts.
            base.Target.PublishTargets.Format = this.Format;
            base.Target.PublishTargets.iOS = this.UseMobilePlayer;
            base.Target.PublishTargets.Offline = this.AllowOffline;
        }

        protected void UpdateMobileUI()
        {
            //Update the languages UI incase a mobile target is changed to say a desktop, or vice versa
            this.UpdateLanguagesUI();
            //Hide the mobile UI
            if (this.labelMobile != null)
            {
                // Both mobile controls are hidden together under the one null check on
                // labelMobile, since InitializeComponent creates them side by side.
                this.labelMobile.Hide();
                this.linkLabelLearnMore.Hide();
            }
        }
        #endregion
        #region Mobile Properties

        public PublishFormat Format { get; set; }
       
        /// <summary>
        /// SetState falls back to these defaults when no saved settings exist. Subclasses can
        /// override the format and mobile-player defaults, while AllowOfflineDefault stays true.
        /// </summary>
        protected virtual PublishFormat PublishFormatDefault
        {
            get { return PublishConstants.DefaultPublishFormat; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use mobile player].
        /// </summary>
        /// <value><c>true</c> if [use mobile player]; otherwise, <c>false</c>.</value>
        public bool UseMobilePlayer { get; set; }

        protected virtual bool UseMobilePlayerDefault
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow offline].
        /// </summary>
        /// <value><c>true</c> if [allow offline]; otherwise, <c>false</c>.</value>
        public bool AllowOffline { get; set; }

        /// <summary>
        /// Gets a value indicating whether [allow offline default].
        /// </summary>
        /// <value><c>true</c> if [allow offline default]; otherwise, <c>false</c>.</value>
        protected bool AllowOfflineDefault
        {
            get { return true; }
        }

        public override void GetState(IXmlTextWriter writer)
        {
            base.GetState(writer);

            // The options element is keyed by Name, the same name SetState later looks up as a
            // child of the document element.
            PublishSettingsWriter.WriteTargetOptionsElement(writer, Name, Format, UseMobilePlayer, AllowOffline);

            // Brings Target.PublishTargets in line with the values just written.
            UpdateParts();
        }

        public override void SetState(string state)
        {
            if (state == null)
                throw new ArgumentNullException(nameof(state));

            // An empty string is allowed and means no saved settings, so all three properties get
            // their defaults. Null is rejected above.
            if (state.Length > 0)
            {
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(state);
                // Looks for a child of the root named after this target. If it is absent, the else
                // branch below applies the defaults.
                XmlNode xn = xd.DocumentElement.SelectSingleNode(Name);
                if (xn != null)
                {

                    string format = xn.GetAttribute("p:format");
                    if (!string.IsNullOrEmpty(format))
                    {
                        PublishFormat f;
                        // The parse ignores case. If the text is not a known PublishFormat, Format
                        // keeps its current value, whereas a missing or empty attribute resets it
                        // to the default.
                        if (Enum.TryParse(format, true, out f))
                        {
                            this.Format = f;
                        }
                    }
                    else
                    {
                        this.Format = PublishFormatDefault;
                    }


                    // A missing attribute falls back to its default written as "1" or "0", and
                    // only the exact string "1" counts as true. With no p:ios and a false default,
                    // the fallback "0" gives false; a missing p:offline yields "1" and so true.
                    this.UseMobilePlayer =
                        xn.GetAttribute("p:ios", UseMobilePlayerDefault ? "1" : "0") == "1";

                    this.AllowOffline = xn.GetAttribute("p:offline", AllowOfflineDefault ? "1" : "0") == "1";
                }
                else
                {
                    this.Format = PublishFormatDefault;
                    this.UseMobilePlayer = UseMobilePlayerDefault;
                    this.AllowOffline = AllowOfflineDefault;
                }
            }
            else
            {
                this.Format = PublishFormatDefault;
                this.UseMobilePlayer = UseMobilePlayerDefault;
                this.AllowOffline = AllowOfflineDefault;
            }


            // This runs after every branch above, so any non-HTML5 format, whether parsed or
            // defaulted, is overwritten here.
            if (this.Format != PublishFormat.HTML5)
            {
                //Force to web, mobile types are no longer supported
                this.Format = PublishFormat.HTML5;
            }

            // The base class receives the original state string, not anything rebuilt from these
            // properties.
            base.SetState(state);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            //Check if the project is using the classic player. If so display a warning and change it to the unified player
            if (ClassicPlayerEolWarning.WarnClassicPlayerEol(this.FindForm(), false))
            {
                // Changes the current project's player data directly, then reloads Properties so
                // the panel shows the new player type.
                ProjectFile.Current.Project.PlayerData.PlayerType = "unified";
                this.Properties.Reload();
            }
        }

        #endregion
    }
}
