/*
 * A ribbon progress bar for audio playback that draws its own two labels over the bar: a caption
 * on the left and a time string on the right. Start and Stop switch a playing flag and set the
 * left caption. While playing, the right label shows CurrentTimeString; otherwise it shows
 * TotalTimeString. Each of the three string setters calls InvalidateDrawing, so the next paint
 * uses the new text. Both time strings start as zero time formatted with two millisecond digits.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Audio.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class AudioProgressBar : Zaldaren.Ribbon.Items.ProgressBar
    {
        private bool playing;
        private string totaltimestring = AudioHelper.TimeToString(0L, AudioHelper.MillisecondDigitCount.Two);
        private string currenttimestring = AudioHelper.TimeToString(0L, AudioHelper.MillisecondDigitCount.Two);
        private string leftstring = string.Empty;

        public AudioProgressBar()
        {
            // The bar has a fixed size of 150 by 24 and its built-in text is turned off, so the
            // only text painted is what DrawForeground adds.
            Stretch = false;
            Text = string.Empty;

            BarHeight = 24;
            BarWidth = 150;
            ShowText = false;

            Value = 0;

            // Keeps the current top padding, removes left and right padding, and reserves 6 at the
            // bottom.
            Padding = new Zaldaren.Ribbon.WidgetEdges(0, Padding.Top, 0, 6);
        }

        #region Public Properties

        /// <summary>
        /// Reads always report 0, whatever was set; the setter still passes the value to the base,
        /// so the stored value exists but this property never returns it.
        /// </summary>
        public override int TextSpace
        {
            get { return 0; }
            set
            {
                base.TextSpace = value;
            }
        }

        public string TotalTimeString
        {
            get { return totaltimestring; }
            set
            {
                totaltimestring = value;
                InvalidateDrawing();
            }
        }

        public string CurrentTimeString
        {
            get { return currenttimestring; }
            set
            {
                currenttimestring = value;
                InvalidateDrawing();
            }
        }

        public string LeftString
        {
            get { return leftstring; }
            set
            {
                leftstring = value;
                InvalidateDrawing();
            }
        }

        #endregion Public Properties

        #region Public Functions

        /// <summary>
        /// The flag is set before LeftString, because the LeftString setter triggers the redraw,
        /// and that redraw must already see playing as true to switch the right label to the
        /// current time.
        /// </summary>
        public void Start()
        {
            playing = true;
            LeftString = Design.Properties.Resources.Playing;
        }

        /// <summary>
        /// The flag is cleared before the caption is emptied, so the redraw from the setter shows
        /// the total time again.
        /// </summary>
        public void Stop()
        {
            playing = false;
            LeftString = string.Empty;
        }

        #endregion Public Functions

        #region Internal Functions

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            using (StringFormat sf = new StringFormat())
            {
                sf.FormatFlags |= StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.None;
                sf.LineAlignment = StringAlignment.Center;

                // The bounds shrink by 5 on the left and right and by 2 on the top and bottom,
                // then move up 2. For example, (0,0,150,24) becomes (5,2,140,20) and then
                // (5,0,140,20).
                Rectangle r = Bounds;
                r.Inflate(-5, -2);
                r.Y -= 2;


                string text = TotalTimeString;
                if (playing)
                {
                    text = CurrentTimeString;
                }

                // Both branches use the same layout: the caption is aligned Near (left) and the
                // time Far (right) in the same rectangle. Only the text colour changes with
                // Enabled.
                if (Enabled)
                {
                    sf.Alignment = StringAlignment.Near;
                    gdi32.DrawText(context.Graphics, LeftString, context.ControlFont, context.DefaultTextColor, r, sf);
                    sf.Alignment = StringAlignment.Far;
                    gdi32.DrawText(context.Graphics, text, context.ControlFont, context.DefaultTextColor, r, sf);
                }
                else
                {
                    sf.Alignment = StringAlignment.Near;
                    gdi32.DrawText(context.Graphics, LeftString, context.ControlFont, context.DisabledTextColor, r, sf);
                    sf.Alignment = StringAlignment.Far;
                    gdi32.DrawText(context.Graphics, text, context.ControlFont, context.DisabledTextColor, r, sf);
                }
            }
        }

        #endregion Internal Functions
    }
}
