namespace ElbeLia.Commands
{
    using System.Drawing;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Enums;
    using ElbeLia.Shapes.Controls;
    using Zaldaren.Windows.Forms;

    /// <summary>Represents the base command for all slider command types.</summary>
    public abstract class NewSliderControlCommand : NewDrawingShapeCommand
    {
        #region Fields



        #endregion

        #region Constructs

        /// <summary>Initializes a new instance of the abstract <see cref="NewSliderControlCommand"/> class.</summary>
        internal NewSliderControlCommand()
        {
            // Every slider style creates the same shape type; the Style property alone tells them
            // apart.
            ShapeType = typeof(SliderShape);
        }

        #endregion

        #region Propertys and Methods

        /// <summary>Gets the slider style.</summary>
        protected abstract SliderStyle Style
        {
            get;
        }

        /// <summary>Gets a string containing the command label.</summary>
        public override string Text
        {
            get
            {
                return Properties.Resources.AndSlider;
            }
        }

        /// <summary>Gets a string containing the command title that is displayed in the task pane.</summary>
        public override string ToolTipTitle
        {
            get
            {
                return Properties.Resources.NewSliderToolTip;
            }
        }

        /// <summary>Gets a string containing the transaction name to display in the undo stack.</summary>
        protected override string TransactionName
        {
            get
            {
                return Properties.Resources.NewSliderCommand;
            }
        }

        /// <summary>This member supports st libraries and is not intended to be used directly from your code.
        /// Called by Storyline to retrieve the command display image.</summary>
        /// <returns>An <see cref="Image"/> used to display the command.</returns>
        public Image CreateImage()
        {
            // The preview is a fixed 200 by 40 bitmap; the caller owns it and must dispose it.
            Bitmap bitmap = new Bitmap(200, 40);

            // create the painter
            ISliderPainter painter = SliderPainterFactory.Create(Style);

            // get the drawing theme.
            Zaldaren.Drawing.Theme.DrawingTheme theme = ProjectProvider.DrawingTheme;

            // Painting the preview must not add entries to the user's undo history.
            using (UndoManager.DisableUndoRegistration())
            {
                // The Graphics object is disposed on return, but the bitmap is returned alive.
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // build the layer context args
                    PaintLayerEventArgs e =
                        new PaintLayerEventArgs(
                            null,
                            graphics,
                            new RectangleF(2, 0, bitmap.Width - 4, bitmap.Height),
                            new RectangleF(2, 0, bitmap.Width - 4, bitmap.Height),
                            0,
                            PaintState.Selected | PaintState.Hover,
                            DrawHandleState.Default,
                            string.Empty,
                            null, // value
                            null,
                            theme);

                    // draw track.
                    using (IAppearance trackAppearance = AppearanceCreator.Create(null))
                    {
                        // add the default track appearance.
                        painter.AddDefaultTrackAppearance(trackAppearance);

                        // calculate rectangle height for bitmap
                        float trackHeight = bitmap.Height * painter.DefaultTrackHeight;

                        // paint the shape track
                        painter.PaintTrack(
                            e,
                            trackAppearance,
                            Rectangle.Round(
                                new RectangleF(2, (bitmap.Height - trackHeight) / 2, bitmap.Width - 4, trackHeight)));
                    }

                    // draw thumb.
                    using (IAppearance thumbAppearance = AppearanceCreator.Create(null))
                    {
                        // add the default thumb appearance.
                        painter.AddDefaultThumbAppearance(thumbAppearance);

                        // determine the thumb size.
                        var thumbSize = painter.GetThumbSize(bitmap.Height, painter.DefaultThumbHeight);

                        // paint the shape thumb
                        painter.PaintThumb(
                            e,
                            thumbAppearance,
                            Rectangle.Round(new RectangleF((bitmap.Width - thumbSize.Width) / 2, (bitmap.Height - thumbSize.Height) / 2, thumbSize.Width, thumbSize.Height)));
                    }

                    // return the bitmap.
                    return bitmap;
                }
            }
        }

        /// <summary>Creates the instance of the shape passed by the calling method.</summary>
        /// <param name="slide">A <see cref="ISlideBase"/> object that contains the slide the object is created with.</param>
        /// <returns>A <see cref="IShape"/> identifying the shape to add to the slide.</returns>
        protected override IShape CreateShape(ISlideBase slide)
        {
            // Return the new shape
            return ShapeFactory.Create(ShapeType, delegate(IShape shape) { shape.Initialize(slide); });
        }

        /// <summary>Called when a shape is added to the slide.</summary>
        /// <param name="e">A StageOperationEventArgs object containing the added shape.</param>
        protected override void OnAddShape(StageOperationEventArgs e)
        {
            // call the base method first
            base.OnAddShape(e);

            // Shapes that are not sliders are left as the base command added them.
            ISliderShape shape = e.Shape as ISliderShape;
            if (shape != null)
            {
                // Style and appearance are set outside the undo history, so undoing the insertion
                // does not first step back through these defaults.
                using (UndoManager.DisableUndoRegistration())
                {
                    // set the slider style.
                    shape.Style = Style;

                    // set default shape appearance.
                    shape.SetDefaultShapeAppearance();
                }
            }
        }

        /// <summary>Overridden. Called by Storyline to update the command.</summary>
        protected override void OnUpdate()
        {
            // The command is enabled only while a slide is being edited.
            Enabled = EditingSlide;
            Visible = true;
        }

        /// <summary>Overridden. Fires when control's checked value changes.</summary>
        /// <param name="e">An empty EventArgs item.</param>
        protected override void OnCheckChanged(System.EventArgs e)
        {
            base.OnCheckChanged(e);

            // The enabled state is refreshed whenever the checked state changes.
            Update(null);
        }

        #endregion
    }

    /// <summary>Represents the default slider Style 1 command.</summary>
    public class NewSliderStyle1Command : NewSliderControlCommand
    {
        /// <summary>
        /// Default slider style.
        /// </summary>
        internal NewSliderStyle1Command()
        {
        }

        #region Propertys and Methods

        /// <summary>Gets the slider style.</summary>
        protected override SliderStyle Style
        {
            get
            {
                return SliderStyle.Default;
            }
        }

        #endregion
    }

    /// <summary>Represents the default slider Mini1 command.</summary>
    public class NewSliderStyleMini1Command : NewSliderControlCommand
    {
        /// <summary>
        /// Mini1 slider style.
        /// </summary>
        internal NewSliderStyleMini1Command()
        {
        }

        #region Propertys and Methods

        /// <summary>Gets the slider style.</summary>
        protected override SliderStyle Style
        {
            get
            {
                return SliderStyle.Mini1;
            }
        }

        #endregion
    }

    /// <summary>Represents the default slider Square1 command.</summary>
    public class NewSliderStyleSquare1Command : NewSliderControlCommand
    {
        /// <summary>
        /// Square1 slider style.
        /// </summary>
        internal NewSliderStyleSquare1Command()
        {
        }

        #region Propertys and Methods

        /// <summary>Gets the slider style.</summary>
        protected override SliderStyle Style
        {
            get
            {
                return SliderStyle.Square1;
            }
        }

        #endregion
    }
}
