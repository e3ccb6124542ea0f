/*
 * Concrete hyperlink over HyperlinkModel that only adds constructors; its behaviour comes from
 * HyperlinkBase.
 */
#nullable enable
namespace Zaldaren.Design.DataModel.Shapes
{
    using System.Runtime.Serialization;

    using Zaldaren.DataModel.Design.Shapes;

    /// <summary>
    /// Models a a hyperlink associated with hotspots
    /// </summary>
    [System.Serializable]
    public sealed class Hyperlink : HyperlinkBase<HyperlinkModel>
    {
        /// <summary>
        /// The private constructor serves deserialization, which passes the stored info to the
        /// base.
        /// </summary>
        Hyperlink(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
        {
        }


        /// <inheritdoc/>
        public Hyperlink(HyperlinkModel model)
            : base(model)
        {
        }
    }
}
