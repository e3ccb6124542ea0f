/*
 * An XLIFF export options window plus the XLIFF version enum, whose members carry their version
 * strings as Description attributes.
 */
using System.ComponentModel;
using System.Globalization;

namespace Zaldaren.Globalization.Internal.Xliff
{
    internal interface IXliffTranslationExportOptionsView : ITranslationExportOptionsView
    {
        /// <summary>
        /// The version picked in the window, of the same enum as the default passed to Set.
        /// </summary>
        XliffVersion ConformanceLevel { get; }
        
        CultureInfo SelectedSourceCultureInfo { get; }

        /// <summary>
        /// cultureInfoTuples lists the cultures offered, each with a flag saying whether it is
        /// supported.
        /// </summary>
        void Set(
            string fileName,
            (CultureInfo cultureInfo, bool isSupported)[] cultureInfoTuples,
            CultureInfo currentPlayerLanguage,
            XliffVersion defaultConformanceLevel,
            bool projectContainsCaptions,
            string warningMessage);
    }

    /// <summary>
    /// V1_2 is zero, so a default-initialized XliffVersion means version 1.2.
    /// </summary>
    [Zaldaren.Attributes.LocalizableDescriptionAttribute(typeof(XliffVersionLocalizableDescriptionProvider))]
    public enum XliffVersion
    {
        [Description("1.2")]
        V1_2,

        [Description("2.0")]
        V2_0
    }
}
