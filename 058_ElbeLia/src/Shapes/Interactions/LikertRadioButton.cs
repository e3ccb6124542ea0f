/*
 * A radio button shape used inside a Likert interaction. It centers its radio across its own
 * width, sizes the radio square from its style and height, and uses no margins. It never draws a
 * hover highlight, and checking it unchecks no other shape. After Initialize links it to an
 * interaction, it takes its slide from that interaction; until then it falls back to the base
 * slide lookup.
 */
using Zaldaren;
using System;
using System.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Buttons;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Design;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class LikertRadioButton : RadioButtonShape, ILikertRadioButtonShape
    {
        public const string LocalName = "likertRadioBtn";
        private ILikertInteractionShape likert;

        protected override XName XName => LocalName;

        public override System.Drawing.Size MinimumSize => new System.Drawing.Size(5, 5);

        public override int RadioLeftMargin
        {
            get
            {
                // Centers the radio horizontally: a width of 40 with a 16-wide radio gives (40 -
                // 16) / 2 = 12, and any fraction is truncated by the cast.
                return (int)((Width - RadioSize.Width) / 2);
            }
        }

        internal System.Drawing.Size RadioSize
        {
            get
            {
                // The renderer gives one side length for the style at the truncated height, so the
                // radio is always square.
                var size = RadioButtonShapeRenderer.GetRadioSize(Style, (int)this.Height);
                return new System.Drawing.Size(size, size);
            }
        }

        protected override IMargins GetDefaultMargins()
        {
            return Zaldaren.Margins.Empty;
        }

        public override DrawItemState GetDrawItemState(DrawItemState drawState)
        {
            // Clears only the HotLight bit, so every other draw state such as Checked passes
            // through unchanged.
            return drawState & ~DrawItemState.HotLight;
        }

        protected override ISlideBase GetSlideCore()
        {
            if (likert == null)
                return base.GetSlideCore();
            return likert?.Slide;
        }

        public override System.Collections.Generic.IList<IShape> GetShapesToUncheck()
        {
            // A new empty list on each call, so checking this button clears no other shape through
            // this path.
            return new System.Collections.Generic.List<IShape>();
        }

        internal void Initialize(ILikertInteractionShape likert)
        {
            this.likert = likert;
            // The link is stored before the base call. The null slide is passed because the slide
            // is then supplied through GetSlideCore from the linked interaction.
            base.Initialize((ISlideBase)null);
        }

        public LikertRadioButton()
        {
        }

        public LikertRadioButton(LikertRadioButton other, CopyOptions copyOptions) : base(other,copyOptions)
        {
        }

        public LikertRadioButton(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private LikertRadioButton(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
