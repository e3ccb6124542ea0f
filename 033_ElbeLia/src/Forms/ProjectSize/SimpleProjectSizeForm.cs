/*
 * A dialog that wraps SimpleProjectSizeControl to change a story's size. Show loads the story into
 * the form and shows it modally. On OK with a changed size, it resizes the story's slides with a
 * fill, crop or scale mode chosen by GetResizeMode. The OK button's enabled state follows the
 * control's IsValidChanged, and clicking OK validates again so that an invalid size keeps the
 * dialog open.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EventArgs = System.EventArgs;
using InProductContentId = Zaldaren.InProductContentId;

namespace ElbeLia.Forms.ProjectSize
{
    public sealed class SimpleProjectSizeForm : BaseDialogForm
    {
		protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.CreateNewStoryForm;

		public string ContentName { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Story Story
		{
			get => projectSizeControl.Story;

			set => projectSizeControl.Story = value;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size StorySize
		{
			get => projectSizeControl.StorySize;

			set => projectSizeControl.StorySize = value;
		}

		#region Constructors and Destructors

		public SimpleProjectSizeForm(string contentName)
        {
			InitializeComponent();
			projectSizeControl.IsValidChanged += ProjectSizeControl_IsValidChanged;
			ContentName = contentName;
			ShowHelpLink = true;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

        #endregion Constructors and Destructors

        #region Methods

        public static DialogResult Show(Story story, string contentName)
		{
			// Setting Story loads its size into the control and locks the ratio before the dialog
			// appears.
			using var projectSizeForm = new SimpleProjectSizeForm(contentName) { Story = story};
			DialogResult result = projectSizeForm.ShowDialog();
			// The size and the scale choice are read before the using declaration disposes the
			// form when the method ends.
			Size size = projectSizeForm.StorySize;
			bool scaleToFit = projectSizeForm.projectSizeControl.ScaleToFit;
			// The crop rectangle is anchored at the origin and has the new size.
			var cropRectangle = new Rectangle(new Point(0, 0), new Size(size.Width, size.Height));

            // Resizing happens only on OK with an actual change; otherwise the story is left
            // untouched and only the result is returned.
            if (result == DialogResult.OK && story.Size != size)
            {
                ResizeStory(story, size, scaleToFit, cropRectangle);
            }

            return result;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The size control is made visible only at run time.
            if (!IDE.DesignMode)
            {
                projectSizeControl.Visible = true;
            }
        }

        public static void ResizeStory(Story story, Size newSize, bool scaleToFit, Rectangle defaultCropRectangle)
        {
            // Growing in both directions gives Fill (shapes keep their size and move by the fill
            // anchor), shrinking gives Crop, and anything else gives Scale.
            var resizeMode = GetResizeMode(story.Size, newSize, scaleToFit);

            var resizeCalculators = Array.Empty<IResizeCalculator>();

            using (var waitCursor = new WaitCursor())
            {
                // newSize is passed for both size arguments along with an empty calculator array;
                // the wait cursor lasts only for this call.
                story.ResizeSlides(newSize, newSize, true, resizeCalculators, defaultCropRectangle, resizeMode,
                    ResizeFillAnchor.BottomCenter);
            }
        }

        /// <summary>
        /// Without scaling, a size that grows in both directions fills (shapes keep their size and
        /// move by the fill anchor), and one that shrinks in both crops to the crop rectangle. A
        /// mixed change such as wider but shorter, or any change with scaling on, scales.
        /// </summary>
        private static ResizeMode GetResizeMode(Size oldSize, Size newSize, bool scaleToFit)
        {
            ResizeMode result;

            if (!scaleToFit)
            {
                // Equal sizes pass this first test and give Fill. From 1280x720, 1920x1080 gives
                // Fill, 1024x576 gives Crop and 1920x600 gives Scale.
                if (newSize.Height >= oldSize.Height && newSize.Width >= oldSize.Width)
                {
                    result = ResizeMode.Fill;
                }
                else if (newSize.Height <= oldSize.Height && newSize.Width <= oldSize.Width)
                {
                    result = ResizeMode.Crop;
                }
                else
                {
                    result = ResizeMode.Scale;
                }
            }
            else
            {
                result = ResizeMode.Scale;
            }
            return result;
        }
		#endregion Methods

		#region Event Handlers

		private void ProjectSizeControl_IsValidChanged(object sender, EventArgs<bool> e)
		{
			// OK is enabled exactly when the control last reported a valid size.
			okButton.Enabled = e.Value;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// DialogResult.None keeps the form open, so an invalid size cannot close it with OK.
			DialogResult = projectSizeControl.Validate() ? DialogResult.OK : DialogResult.None;
		}
		#endregion Event Handlers

		#region Windows Form Designer generated code

		private IContainer components;
		private SimpleProjectSizeControl projectSizeControl;

		/// <summary>
		/// bottomPanel, okButton, cancelButton and learnMoreLabel come from the base dialog; only
		/// the size control is added here.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(SimpleProjectSizeForm));
			projectSizeControl = new SimpleProjectSizeControl();
			bottomPanel.SuspendLayout();
			SuspendLayout();
			// 
			// bottomPanel
			// 
			resources.ApplyResources(bottomPanel, "bottomPanel");
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			// 
			// okButton
			// 
			resources.ApplyResources(okButton, "okButton");
			okButton.Click += OkButton_Click;
			// 
			// learnMoreLabel
			// 
			resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
			// 
			// projectSizeControl
			// 
			resources.ApplyResources(projectSizeControl, "projectSizeControl");
			projectSizeControl.AllowHitTest = true;
			projectSizeControl.BackColor = Color.Transparent;
			projectSizeControl.ForeColor = Color.Black;
			projectSizeControl.Name = "projectSizeControl";
			// 
			// SimpleProjectSizeForm
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(projectSizeControl);
			Name = "SimpleProjectSizeForm";
			Controls.SetChildIndex(projectSizeControl, 0);
			Controls.SetChildIndex(bottomPanel, 0);
			bottomPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code
    }
}
