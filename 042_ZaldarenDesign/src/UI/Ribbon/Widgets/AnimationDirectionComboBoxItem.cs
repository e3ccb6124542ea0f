/*
 * Draws one entry of the direction drop-down as a 30-pixel tile holding a rotated arrow, or no
 * arrow for Direction.None. The constructor takes the label from the owning combo box, and
 * DrawContent reads that box's Entrance flag to turn the arrow round, so each item has to be built
 * with its combo box. The arrow is a 16-pixel vertical line with an arrowhead on its upper end,
 * turned about its midpoint by an angle chosen for each direction.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class AnimationDirectionComboBoxItem : RibbonGalleryButton
    {
        Direction direction;
        /// <summary>
        /// Owning box, read for NoneText at construction and for Entrance on every paint.
        /// </summary>
        readonly AnimationDirectionComboBox combobox;

        public Direction Direction
        {
            get { return direction; }
            // Setting Direction after construction changes the arrow but not Text, which was
            // chosen from the direction given to the constructor.
            set { direction = value; }
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            // Subtracts the padding from 30 on each axis; for example, padding of 2 on every side
            // gives 26 by 26.
            return new Size(30 - this.Padding.Horizontal, 30 - this.Padding.Vertical);
        }

        /// <summary>
        /// Left empty, so this item never paints its label text and shows only the arrow.
        /// </summary>
        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, Zaldaren.Ribbon.Rendering.TextFormattingInformation textFormat, Zaldaren.Ribbon.Rendering.DrawState state, Color color)
        {
        }
        protected override void DrawContent(RenderingContext context, Zaldaren.Ribbon.Rendering.DrawState state)
        {
            if (direction != Direction.None)
            {
                Graphics g = context.Graphics;
                Rectangle bounds = this.BoundsWithoutPadding;
                // The gray frame uses the full bounds and is drawn before the transform changes,
                // so it is not rotated.
                g.DrawRectangle(Pens.LightGray, this.Bounds);
                using (Pen pen = new Pen(Color.Black, 2))
                {
                    using (AdjustableArrowCap arrowHead = new AdjustableArrowCap(4, 4, true))
                    {
                        int left = bounds.Left + (bounds.Width / 2);
                        // Centres the 16-pixel line vertically; in bounds 26 pixels high, for
                        // example, it starts 5 pixels below the top.
                        int top = bounds.Top + (bounds.Height - 16) / 2;
                        float rotation = 0;

                        pen.StartCap = LineCap.Custom;
                        // The cap goes on the start point (left, top), which is the upper end
                        // before rotation, so an unrotated arrow points up.
                        pen.CustomStartCap = arrowHead;

                        // Angles run clockwise from Up in 45-degree steps; for example, Right is
                        // 90 and DownLeft is 225.
                        switch (direction)
                        {
                            case Direction.UpLeft:
                                rotation = 315;
                                break;
                            case Direction.Up:
                                rotation = 0;
                                break;
                            case Direction.UpRight:
                                rotation = 45;
                                break;
                            case Direction.Left:
                                rotation = 270;
                                break;
                            case Direction.Right:
                                rotation = 90;
                                break;
                            case Direction.DownLeft:
                                rotation = 225;
                                break;
                            case Direction.Down:
                                rotation = 180;
                                break;
                            case Direction.DownRight:
                                rotation = 135;
                                break;
                        }

                        if (combobox.Entrance)
                        {
                            // Entrance reverses the arrow: Left for an entrance gives 270 + 180 =
                            // 450, which is the same as 90, so the arrow points right.
                            rotation += 180f;
                        }
                        // Saving the state lets the finally block undo both the rotation and the
                        // smoothing mode, even if drawing throws.
                        GraphicsState s = g.Save();

                        try
                        {
                            using (Matrix matrix = g.Transform)
                            {
                                // Rotates about (left, top + 8), the middle of the line, so the
                                // arrow turns in place.
                                matrix.RotateAt(rotation, new PointF(left, top + 8));
                                g.Transform = matrix;
                            }
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.DrawLine(pen, left, top, left, top + 16);
                        }
                        finally
                        {
                            g.Restore(s);
                        }
                    }
                }
            }
        }
        

        void InitializeComponent()
        {
            this.MinimumSize = new Size(30, 30);
        }

        public AnimationDirectionComboBoxItem(AnimationDirectionComboBox comboBox)
        {
            this.combobox = comboBox;
            InitializeComponent();
        }
        public AnimationDirectionComboBoxItem(AnimationDirectionComboBox comboBox, Direction direction) : this(comboBox)
        {           
            this.direction = direction;
            // The None item shows the combo box's NoneText, and every other item gets its fixed
            // label from GetDirectionText.
            if (direction == Direction.None)
            {
                this.Text = comboBox.NoneText;
            }
            else
            {
                this.Text = AnimationDirectionComboBox.GetDirectionText(direction);
            }
        }
    }
}
