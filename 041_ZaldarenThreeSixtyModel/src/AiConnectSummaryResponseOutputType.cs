using MessagePack;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Ai connect summary response output type
    /// </summary>
    public enum AiConnectSummaryResponseOutputType
    {
        /// <summary>
        /// Outline
        /// </summary>
        [Key(0)]
        Outline,

        /// <summary>
        /// PlainText
        /// </summary>
        [Key(1)]
        PlainText,

        /// <summary>
        /// Rich text
        /// </summary>
        [Key(2)]
        RichText,
        /// <summary>
        /// HtmlFragment
        /// </summary>
        [Key(3)]
        HtmlFragment
    }
}
