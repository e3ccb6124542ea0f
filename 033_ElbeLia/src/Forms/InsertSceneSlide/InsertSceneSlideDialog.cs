/*
 * A dialog that lets the user pick a scene and then a slide in it, shows the chosen slide's
 * thumbnail and title, and on OK turns the given trigger into a jump to that slide.
 * ShowInsertSlideSceneDialog sets Project, SceneGuid and Trigger before showing the dialog,
 * because scenes are loaded when the window handle is created. Choosing a scene fills the slide
 * list and selects its first slide. Selecting a slide replaces the preview bitmap, sets the title,
 * repaints and enables OK. The trigger change is recorded in one undo group, so it is undone as a
 * single step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using TriggerAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Forms.InsertSceneSlide
{
    public sealed partial class InsertSceneSlideDialog : BaseDialogForm
    {
        /// <summary>
        /// One id per dialog, passed with every thumbnail request this dialog makes.
        /// </summary>
        private readonly Guid thumbnailId = Guid.NewGuid();

        public InsertSceneSlideDialog()
        {
            this.InitializeComponent();
            this.learnMoreLabel.Visible = true;
            this.Text = Properties.Resources.LinkToSlide;
            // The preview bitmap is owned by this dialog but is not in the designer's components
            // container, so it is released here.
            this.Disposed += (sender, e) =>
            {
                this.PreviewImage?.Dispose();
                this.PreviewImage = null;
            };
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Scenes are loaded only once the handle exists, so Project must already be set and
            // non-null when the dialog is shown.
            this.LoadScenesIntoListBox();
        }

        public static bool ShowInsertSlideSceneDialog(IProject project, Guid sceneGuid, ITriggerBase trigger)
        {
            using (InsertSceneSlideDialog dialog = new InsertSceneSlideDialog())
            {
                dialog.Project = project;
                dialog.SceneGuid = sceneGuid;
                dialog.Trigger = trigger;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The trigger is changed only after OK, so cancelling leaves it as it was.
                    dialog.UpdateTrigger();
                    return true;
                }
                return false;
            }
        }

        public IProject Project { get; set; }

        public Guid SceneGuid { get; set; }

        public ITriggerBase Trigger { get; set; }

        private Image PreviewImage { get; set; }

        private string ItemTitle { get; set; }

        private void DrawImageCentered(Graphics graphics, Rectangle desRectangle, Image image)
        {
            graphics.FillRectangle(Brushes.White, desRectangle);
            // Images larger than the area in either direction are stretched to fill the rectangle,
            // with width and height scaled separately.
            if (image.Width > desRectangle.Width || image.Height > desRectangle.Height)
            {
                graphics.DrawImage(image, desRectangle, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                return;
            }
            // Smaller images are drawn at their physical size, with the pixel size converted from
            // the image's resolution to the screen's. Example: on a 96 dpi screen, a 100 pixel
            // wide image at 96 dpi stays 100 wide, so in a 200 pixel area it starts 50 pixels in
            // from the left.
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.PageScale = 1f;
            float width = graphics.DpiX * image.Width / image.HorizontalResolution;
            float height = graphics.DpiY * image.Height / image.VerticalResolution;
            graphics.DrawImage(image, desRectangle.Left + (desRectangle.Width - width) / 2f, desRectangle.Top + (desRectangle.Height - height) / 2f);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The preview area sits 24 pixels right of the slide list and 2 below its top, and is
            // 144 high. Its width is the form width minus the list's right edge and 52 more
            // pixels.
            Rectangle previewRectangle = new Rectangle(this.listView.Right + 24, this.listView.Top + 2, this.Width - 44 - this.listView.Right - 8, 144);
            if (this.PreviewImage != null)
                this.DrawImageCentered(e.Graphics, previewRectangle, this.PreviewImage);
            using (Pen borderPen = new Pen(MetroTheme.ColorTable.ControlBorderColor))
            {
                // The border grows by 3 and moves 2 up and left, so it frames the image with a
                // small gap; the title below is placed from this enlarged rectangle.
                previewRectangle.Width += 3;
                previewRectangle.Height += 3;
                previewRectangle.Offset(-2, -2);
                e.Graphics.DrawRectangle(borderPen, previewRectangle);
            }
            Rectangle titleRectangle = previewRectangle;
            // The title sits 10 pixels below the border, 2 further left, and takes the border's
            // width.
            titleRectangle.Y = previewRectangle.Bottom + 10;
            titleRectangle.X -= 2;
            if (!string.IsNullOrEmpty(this.ItemTitle))
            {
                titleRectangle.Height = 20;
                this.DrawText(e.Graphics, this.ItemTitle, titleRectangle);
            }
        }

        private TextFormatFlags CreateTextFormatFlags()
        {
            return MetroRenderer.CreateTextFormatFlags(this, ContentAlignment.MiddleLeft, new MetroRendererTextOptions()
            {
                ShowEllipsis = true,
                UseMnemonic = false,
                ShowKeyboardCues = this.ShowKeyboardCues
            });
        }

        private void DrawText(Graphics graphics, string text, Rectangle textRectangle)
        {
            // The font size is given in pixels, and the font is created and disposed on every
            // call.
            using (DeviceIndependentFont font = new DeviceIndependentFont(MetroTheme.Fontname, 12f, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
            {
                MetroRenderer.DrawText(graphics, text, (Font)font, textRectangle, MetroTheme.ColorTable.WindowTextColor, this.CreateTextFormatFlags());
            }
        }

        private void LoadScenesIntoListBox()
        {
            int selectedIndex = -1;
            this.listBox.BeginUpdate();
            try
            {
                this.listBox.Items.Clear();
                foreach (IScene scene in this.Project.Scenes)
                {
                    int index = this.listBox.Items.Add(scene);
                    // Remembers the scene that matches SceneGuid; if none matches, the first scene
                    // is chosen below.
                    if (this.SceneGuid == scene.Guid)
                        selectedIndex = index;
                }
            }
            finally
            {
                this.listBox.EndUpdate();
            }
            if (selectedIndex == -1 && this.listBox.Items.Count > 0)
                selectedIndex = 0;
            // Setting SelectedIndex raises listBox_SelectedIndexChanged, which loads that scene's
            // slides. With no scenes nothing is selected and the slide list stays empty.
            if (selectedIndex != -1)
                this.listBox.SelectedIndex = selectedIndex;
        }

        private void LoadSlidesForSceneIntoListView(IScene scene)
        {
            this.listView.BeginUpdate();
            try
            {
                this.listView.Items.Clear();
                if (scene != null)
                {
                    foreach (ISlide slide in scene.Slides)
                        this.listView.Items.Add(slide);
                }
            }
            finally
            {
                this.listView.EndUpdate();
            }
            // Selecting the first slide raises listView_SelectedIndexChanged, which updates the
            // preview. If the scene has no slides, the earlier preview and title stay in place.
            if (this.listView.Items.Count > 0)
                this.listView.SelectedIndex = 0;
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listBox.SelectedItem != null)
                this.LoadSlidesForSceneIntoListView(this.listBox.SelectedItem as IScene);
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listView.SelectedItem == null)
                return;
            IThumbnailFactory thumbnailFactory = this.listView.SelectedItem as IThumbnailFactory;
            if (thumbnailFactory != null)
            {
                using (IThumbnail thumbnail = thumbnailFactory.GetThumbnail(193, this.thumbnailId))
                {
                    if (thumbnail?.Image != null)
                    {
                        // The new bitmap is assigned before the old one is disposed, so
                        // PreviewImage never points at a disposed image. If no thumbnail image
                        // comes back, the previous preview is kept.
                        Image previousImage = this.PreviewImage;
                        this.PreviewImage = new Bitmap(thumbnail.Image);
                        previousImage?.Dispose();
                    }
                }
            }
            // The title is the selected item's ToString text.
            this.ItemTitle = this.listView.SelectedItem.ToString();
            this.Invalidate();
            this.okButton.Enabled = true;
        }

        private void UpdateTrigger()
        {
            if (this.listView.SelectedItem == null || this.Trigger == null)
                return;
            // The trigger data is added to the undo group before it changes, so undoing restores
            // the action, target and subtype together.
            using (IUndoGroup undoGroup = this.Project.UndoManager.BeginUndoGrouping(Properties.Resources.EditLinkToSlideTrigger, null))
            {
                undoGroup.Add(this.Trigger.Data);
                this.Trigger.Data.Action = TriggerAction.jumpToSlide;
                ISlide slide = this.listView.SelectedItem as ISlide;
                // If the selected item is not a slide, the action and subtype are still set but
                // JumpToSlideGuid keeps its earlier value.
                if (slide != null)
                    this.Trigger.Data.JumpToSlideGuid = slide.Guid;
                this.Trigger.Data.ActionSubType = ActionSubType.Specific;
            }
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts as OK only while the OK button is enabled.
            if (this.okButton.Enabled)
                this.okButton.PerformClick();
        }
    }
}
