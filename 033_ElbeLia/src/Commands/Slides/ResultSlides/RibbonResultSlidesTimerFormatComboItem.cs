/*
 * Gallery item for one timer format. It holds the format key used for matching and the display
 * text shown in the combo.
 */
using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatComboItem : GalleryButton
    {
        private readonly string key;
        private readonly string value;

        internal RibbonResultSlidesTimerFormatComboItem( string key, string value )
        {
            this.key = key;
            this.value = value;

            MinimumSize = new Size( 96, 22 );
            Padding = new WidgetEdges( 2, 2, 2, 2 );
        }

        public string Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// The getter always returns the display text given to the constructor. The setter passes a
        /// new value on to the base, which this getter does not read.
        /// </summary>
        public override string Text
        {
            get
            {
                return value;
            }
            set
            {
                base.Text = value;
            }
        }
    }
}
