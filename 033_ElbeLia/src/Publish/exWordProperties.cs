/*
 * Provides the Word export options panel: layer and notes checkboxes plus a screenshot-size combo.
 * GetState writes these choices and the language selection to XML, and SetState reads the options
 * back and then resets the target's languages when localization is available. GetOptions turns the
 * current control values into an exWordPublishOptions, moving to the UI thread if needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; 
using System.Linq;
using System.Windows.Forms;
using System.Xml; 
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Doubles.Xml;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing; 
using Zaldaren.Xml;
using IPublishTarget = Zaldaren.Windows.Forms.Publishing.IPublishTarget;
using PublishPropertiesBase = Zaldaren.Windows.Forms.Publishing.PublishPropertiesBase;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Publish; 
public class exWordProperties : PublishPropertiesBase {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Holds two entries: index 0 is Medium and index 1 is Large, and that index is what
        /// GetState saves.
        /// </summary>
        private MetroComboBox comboBoxScreenShotSize;
        private MetroCheckBox checkBoxShowLayers;
        private MetroCheckBox checkBoxShowSlideNotes;
        private MetroLabel labelScreenShotSize;

        /// <summary>
        /// This constructor adds no combo items, so the selection stays at -1 and GetOptions
        /// reports Large.
        /// </summary>
        public exWordProperties() {
            InitializeComponent();  
            Init();  
        }

        public exWordProperties(IPublishTarget target) : base(target) {
            InitializeComponent();  
            Init();

            // With a target, both checkboxes start checked and the size starts at Medium until
            // SetState replaces them.
            checkBoxShowSlideNotes.Checked = true;
            checkBoxShowLayers.Checked = true;

            //Populate combo
            comboBoxScreenShotSize.Items.Add(Resources.Medium);
            comboBoxScreenShotSize.Items.Add(Resources.Large);
            comboBoxScreenShotSize.SelectedIndex = 0;
        }

        private void Init() {
            checkBoxShowLayers.Text = Resources.AndShowLayers;
            checkBoxShowSlideNotes.Text = Resources.AndShowSlideNotes;
            labelScreenShotSize.Text = Resources.AndScreenShotSizeColon;
            // Runs after the label text is set, so the combo is placed at the label's right edge.
            comboBoxScreenShotSize.Left = labelScreenShotSize.Right; 
        }  
        
        public override void GetState(IXmlTextWriter writer) {
            //Only required for ExWord 
            writer.WriteStartElement("publishtoword"); 
            
            writer.WriteStartElement("options");
            // Booleans are lowercased to "true" or "false" because SetState checks only for the
            // exact string "true".
            writer.WriteAttributeString("showlayers", checkBoxShowLayers.Checked.ToString().ToLower());  
            // The size is stored as the combo index, for example "1" for Large.
            writer.WriteAttributeString("screenshotsize", comboBoxScreenShotSize.SelectedIndex.ToString());
            writer.WriteAttributeString("shownotes", checkBoxShowSlideNotes.Checked.ToString().ToLower()); 
            writer.WriteEndElement();  

            writer.WriteEndElement();


            if (Target.SupportsLanguages) {
                // The target's selected languages come first, flagged true; project languages not
                // among them follow, flagged false.
                IEnumerable<(ILanguage, bool)> languages = Target.UI.Languages.Select(item => (item, true));
                languages = languages.Concat(
                    ((IProjectBase)ProjectProvider.Current).Languages
                        .Where(item => !Target.UI.Languages.Contains(item))
                        .Select(item => (item, false)));
                Zaldaren.Design.Publish.PublishSettingsWriter.WriteLanguageOptionsElement(
                    writer,
                    "WriteLanguageOptionsElement",
                    languages,
                    Target.UI.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders);
            }
        } 

        /// <summary>
        /// The base state is applied before the null check, so a null state reaches the base call
        /// before the ArgumentException is thrown.
        /// </summary>
        public override void SetState(string state) {
            base.SetState(state);
            if (state == null) {
                throw new ArgumentException(state);
            }

            // An empty string skips parsing but still reaches the localization step below.
            if (state.Length > 0) {
                var doc = new XmlDocument();
                doc.LoadXml(state);
                foreach (XmlElement element in doc.DocumentElement.ChildNodes) {
                    // Names are lowercased, so the element match does not depend on letter case.
                    var name = element.Name.ToLower();

                    if (name == "publishtoword") {
                        // Only the first child is read, which is where GetState writes the options
                        // element.
                        var options = element.FirstChild;
                        if (options != null) {
                            var showLayers = XmlHelper.GetAttribute(options, "showlayers");
                            var screenShotSize = XmlHelper.GetAttribute(options, "screenshotsize");
                            var showNotes = XmlHelper.GetAttribute(options, "shownotes");

                            // Any value other than exactly "true" unchecks the box.
                            checkBoxShowLayers.Checked = showLayers == "true";
                            checkBoxShowSlideNotes.Checked = showNotes == "true";

                            // A missing, non-numeric or negative value leaves the current
                            // selection as it is.
                            if (!string.IsNullOrEmpty(screenShotSize) && int.TryParse(screenShotSize, out var intValue) && intValue > -1) {
                                comboBoxScreenShotSize.SelectedIndex = intValue;
                            }

                        }

                    }
                }

            }

            if (Features.Localization.IsAvailable()) {
                // When localization is available, the target's languages are replaced with the
                // filtered project language list, whatever the saved state held.
                Target.UI.Languages = PublishLanguageFilter.FilterForPlg(((IProjectBase)ProjectProvider.Current).Languages.ToList());
            }
        }

        public exWordPublishOptions GetOptions() {
            // Off the UI thread, the method runs itself again on the UI thread through a blocking
            // Invoke and returns the value captured there.
            if (InvokeRequired) {
                exWordPublishOptions options = default;
                Invoke(new MethodInvoker(() => {
                    options = GetOptions();
                }));
                return options;
            }

            exWordPublishOptions exWordOptions = new exWordPublishOptions();
            exWordOptions.ShowLayers = checkBoxShowLayers.Checked;
            exWordOptions.ShowNotes = checkBoxShowSlideNotes.Checked;
            // Any index other than 0, including -1 for an empty combo, maps to Large.
            exWordOptions.ScreenSize = comboBoxScreenShotSize.SelectedIndex == 0 ? exWordPublishScreenSize.Medium : exWordPublishScreenSize.Large;
            return exWordOptions; 
        }

        #region · Dispose ·

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region · Windows Designer Generated Code ·

        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(exWordProperties));
            this.comboBoxScreenShotSize = new MetroComboBox();
            this.checkBoxShowLayers = new MetroCheckBox();
            this.checkBoxShowSlideNotes = new MetroCheckBox();
            this.labelScreenShotSize = new MetroLabel();
            this.SuspendLayout();
            // 
            // comboBoxScreenShotSize
            // 
            this.comboBoxScreenShotSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxScreenShotSize.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxScreenShotSize, "comboBoxScreenShotSize");
            this.comboBoxScreenShotSize.Name = "comboBoxScreenShotSize";
            // 
            // checkBoxShowLayers
            // 
            resources.ApplyResources(this.checkBoxShowLayers, "checkBoxShowLayers");
            this.checkBoxShowLayers.Name = "checkBoxShowLayers";
            this.checkBoxShowLayers.WordWrap = false;
            // 
            // checkBoxShowSlideNotes
            // 
            resources.ApplyResources(this.checkBoxShowSlideNotes, "checkBoxShowSlideNotes");
            this.checkBoxShowSlideNotes.Name = "checkBoxShowSlideNotes";
            this.checkBoxShowSlideNotes.WordWrap = false;
            // 
            // labelScreenShotSize
            // 
            resources.ApplyResources(this.labelScreenShotSize, "labelScreenShotSize");
            this.labelScreenShotSize.Name = "labelScreenShotSize";
            // 
            // exWordProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;      
            this.Controls.Add(this.comboBoxScreenShotSize);
            this.Controls.Add(this.labelScreenShotSize);
            this.Controls.Add(this.checkBoxShowSlideNotes);
            this.Controls.Add(this.checkBoxShowLayers);
            this.Name = "exWordProperties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion 
    } 

/// <summary>
/// Plain holder returned by GetOptions, which fills every field except Language.
/// </summary>
public sealed class exWordPublishOptions {
    public bool ShowLayers;
    public bool ShowNotes;
    public Zaldaren.Translation.ILanguage Language;
    public exWordPublishScreenSize ScreenSize;
}
