/*
 * Records describing optional layout settings for a text box and its internal margins. Every
 * property is nullable, so null means the setting is not specified. Properties are set only on
 * initialization, and record value equality lets two layouts be compared by their contents.
 */
#nullable enable
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Writer.Document
{
    internal sealed record WriterTextBoxLayout
    {
        [Description("Optional vertical text alignment.")]
        public VerticalAlign? VerticalAlign { get; init; }

        [Description("Optional text rotation direction.")]
        public TextDirection? TextDirection { get; init; }

        [Description("Optional text autofit behavior.")]
        public Autofit? Autofit { get; init; }

        [Description("Optional wrap-text setting.")]
        public bool? WrapText { get; init; }

        [Description("Optional scroll-on-overflow setting. Applies only when autofit is None.")]
        public bool? ScrollOnOverflow { get; init; }

        [Description("Optional object-level text shadow setting.")]
        public bool? Shadow { get; init; }

        [Description("Optional internal text-box margins.")]
        public WriterTextBoxMargins? Margins { get; init; }
    }

    internal sealed record WriterTextBoxMargins
    {
        /// <summary>
        /// Each side is nullable on its own, so a layout can set one margin and leave the other
        /// three unspecified.
        /// </summary>
        [Description("Left internal text margin; zero or more.")]
        public int? Left { get; init; }

        [Description("Right internal text margin; zero or more.")]
        public int? Right { get; init; }

        [Description("Top internal text margin; zero or more.")]
        public int? Top { get; init; }

        [Description("Bottom internal text margin; zero or more.")]
        public int? Bottom { get; init; }
    }
}
