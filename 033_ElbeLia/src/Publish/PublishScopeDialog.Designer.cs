namespace ElbeLia.Publish
{
    using System;
    using System.ComponentModel;

    using Zaldaren.Design;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Player;

    public class PublishScopeDialog : MetroDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonEntireProject;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonScene;
        private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonSlide;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboScene;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboSlide;

        public PublishScopeDialog(Story story, PlayerWriterType writerType, Guid targetGuid)
        {
            InitializeComponent();

            LoadCombos(story);

            radioButtonEntireProject.CheckedChanged += radioButtonEntireProject_CheckedChanged;
            radioButtonScene.CheckedChanged += radioButtonScene_CheckedChanged;
            radioButtonSlide.CheckedChanged += radioButtonSlide_CheckedChanged;

            SelectScene(targetGuid);
            SelectSlide(targetGuid);
            SelectRadio(writerType);

            UpdateUI();
        }

        public PlayerWriterType WriterType
        {
            get
            {
                if (radioButtonScene.Checked)
                    return PlayerWriterType.Scene;
                else if (radioButtonSlide.Checked)
                    return PlayerWriterType.Slide;
                else
                    return PlayerWriterType.Project;
            }
        }

        public Guid TargetGuid
        {
            get
            {
                switch (this.WriterType)
                {
                    case PlayerWriterType.Slide:
                        if (comboSlide.SelectedItem is IMetroComboBoxItem item && (item.Value is ISlide slide))
                        {
                            return slide.Guid;
                        }
                        break;
                    case PlayerWriterType.Scene:
                        if (comboScene.SelectedItem is IMetroComboBoxItem sceneItem && (sceneItem.Value is IScene scene))
                        {
                            return scene.Guid;
                        }
                        break;
                    default:
                        break;
                }
                return Guid.Empty;
            }
        }


        private void LoadCombos(Story story)
        {
            var scenes = story.GetAllScenes();
            foreach (var scene in scenes)
            {
                if (scene.Slides.Count > 0)
                {
                    comboScene.AddItem(new MetroComboBoxItem(scene, scene.DisplayName, false));

                    var sceneItem = new MetroComboBoxItem(scene, scene.DisplayName, true);
                    sceneItem.CanSelect = false;
                    comboSlide.AddItem(sceneItem);

                    foreach (var slide in scene.Slides)
                    {
                        comboSlide.AddItem(new MetroComboBoxItem(slide, slide.DisplayName, false));
                    }
                }
            }
        }

        private void SelectScene(Guid guid)
        {
            foreach (MetroComboBoxItem item in comboScene.Items)
            {
                var scene = item.Object as IScene;
                if (scene.Guid == guid)
                {
                    comboScene.SelectedItem = item;
                    return;
                }
            }
            if (comboScene.Items.Count > 0)
            {
                comboScene.SelectedItem = comboScene.Items[0];
            }
        }

        private void SelectSlide(Guid guid)
        {
            foreach (MetroComboBoxItem item in comboSlide.Items)
            {
                var slide = item.Object as ISlide;
                if (slide != null && slide.Guid == guid)
                {
                    comboSlide.SelectedItem = item;
                    return;
                }
            }
            foreach (MetroComboBoxItem item in comboSlide.Items)
            {
                if (item.CanSelect)
                {
                    comboSlide.SelectedItem = item;
                    return;
                }
            }
        }

        private void SelectRadio(PlayerWriterType writerType)
        {
            switch (writerType)
            {
                case PlayerWriterType.Slide:
                    {
                        radioButtonSlide.Checked = true;
                        break;
                    }
                case PlayerWriterType.Scene:
                    {
                        radioButtonScene.Checked = true;
                        break;
                    }
                default:
                    {
                        radioButtonEntireProject.Checked = true;
                        break;
                    }
            }
        }

        private void UpdateUI()
        {
            comboScene.Enabled = radioButtonScene.Checked;
            comboSlide.Enabled = radioButtonSlide.Checked;
        }

        private void radioButtonSlide_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void radioButtonScene_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
        
        private void radioButtonEntireProject_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishScopeDialog));
            this.radioButtonEntireProject = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonScene = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonSlide = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.comboScene = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.comboSlide = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // radioButtonEntireProject
            // 
            resources.ApplyResources(this.radioButtonEntireProject, "radioButtonEntireProject");
            this.radioButtonEntireProject.Name = "radioButtonEntireProject";
            this.radioButtonEntireProject.TabStop = true;
            // 
            // radioButtonScene
            // 
            resources.ApplyResources(this.radioButtonScene, "radioButtonScene");
            this.radioButtonScene.Name = "radioButtonScene";
            this.radioButtonScene.TabStop = true;
            // 
            // radioButtonSlide
            // 
            resources.ApplyResources(this.radioButtonSlide, "radioButtonSlide");
            this.radioButtonSlide.Name = "radioButtonSlide";
            this.radioButtonSlide.TabStop = true;
            // 
            // comboScene
            // 
            resources.ApplyResources(this.comboScene, "comboScene");
            this.comboScene.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboScene.FormattingEnabled = true;
            this.comboScene.Name = "comboScene";
            // 
            // comboSlide
            // 
            resources.ApplyResources(this.comboSlide, "comboSlide");
            this.comboSlide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSlide.FormattingEnabled = true;
            this.comboSlide.Name = "comboSlide";
            // 
            // PublishScopeDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comboSlide);
            this.Controls.Add(this.comboScene);
            this.Controls.Add(this.radioButtonSlide);
            this.Controls.Add(this.radioButtonScene);
            this.Controls.Add(this.radioButtonEntireProject);
            this.Name = "PublishScopeDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.radioButtonEntireProject, 0);
            this.Controls.SetChildIndex(this.radioButtonScene, 0);
            this.Controls.SetChildIndex(this.radioButtonSlide, 0);
            this.Controls.SetChildIndex(this.comboScene, 0);
            this.Controls.SetChildIndex(this.comboSlide, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
