/*
 * Sets the alpha channel of a theme color from a stored percentage. Construction from XML, a model
 * or serialized data, and cloning as the same type, are left to the percentage base class.
 */
using System;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Design.Drawing;
using System.Windows.Media;
using Zaldaren.Runtime.Serialization;
using System.Xml;

namespace Zaldaren.Design.DataModel.Drawing
{
    [Serializable]
    internal sealed class Alpha : PercentageType<AlphaModel>, IAlpha
    {
        public Alpha(System.Xml.XmlReader reader) : base(reader)
        {
        }

        #region Construction

        public Alpha() : base() { }

        public Alpha(AlphaModel model) : base(model) { }

        #endregion

        #region ISerializable

        private Alpha(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region IThemeColorElement Members

        public override void Apply(ref System.Windows.Media.Color color)
        {
            // The percentage replaces the existing alpha instead of scaling it. ScA is the float
            // alpha, and WPF keeps the byte A channel in step with it.
            color.ScA = Percentage;
        }

        #endregion

        protected override IThemeColorElement CloneElement() => CloneElement<Alpha>();
    }
}
