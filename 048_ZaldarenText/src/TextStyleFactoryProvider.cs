/*
 * Holds one process-wide text style factory in a static property and forwards style lookups to it.
 * Initialize sets or replaces the factory. Until Initialize has been called, both lookups return
 * null instead of throwing.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    public static class TextStyleFactoryProvider
    {
        public static ITextStyleFactory Instance { get; private set; }

        public static void Initialize(ITextStyleFactory textStyleFactory)
        {
            Instance = textStyleFactory;
        }

        public static ITextStyle GetTextStyle(ITextStyleRef styleRef)
        {
            return Instance == null ? null : Instance.GetTextStyle(styleRef);
        }

        public static ITextStyle GetHyperlinkTextStyle()
        {
            return Instance == null ? null : Instance.GetHyperlinkTextStyle();
        }
    }
}
