/*
 * XLIFF export options form. Set fills the file name, the source-culture list, the conformance
 * levels and two warning labels. The choices are read back through ConformanceLevel and
 * SelectedSourceCultureInfo after the dialog closes.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Globalization.Internal.Xliff;

internal partial class XliffTranslationExportOptionsDialog
    : TranslationExportOptionsDialog, IXliffTranslationExportOptionsView
{
    private readonly IComboBoxItemFactory comboBoxItemFactory;

    public XliffTranslationExportOptionsDialog(IComboBoxItemFactory comboBoxItemFactory)
    {
        this.comboBoxItemFactory = comboBoxItemFactory;
        InitializeComponent();
    }

    public virtual XliffVersion ConformanceLevel => (XliffVersion)conformanceLevelComboBox.SelectedEnum;

    /// <summary>
    /// Null when nothing is selected or the selected item's value is not a CultureInfo.
    /// </summary>
    public CultureInfo? SelectedSourceCultureInfo =>
        (sourceCultureComboBox.SelectedItem as IMetroComboBoxItem)?.Value as CultureInfo;

    public void Set(string fileName, (CultureInfo cultureInfo, bool isSupported)[] cultureInfoTuples, CultureInfo selectedSourceCultureInfo,
        XliffVersion selectedConformanceLevel, bool projectContainsCaptions, string? warningMessage)
    {
        Set(fileName);
        // Each entry shows the culture name followed by its English name, e.g. "de-DE German
        // (Germany)".
        var cultureInfos = cultureInfoTuples.Select(tuple => comboBoxItemFactory.Create(tuple.cultureInfo,
            tuple.cultureInfo.Name + " " + tuple.cultureInfo.EnglishName, string.Empty, canSelect: true, isHeader: false, isEnabled: true)).ToArray();
        sourceCultureComboBox.Items.Clear();
        sourceCultureComboBox.Items.AddRange(cultureInfos.Cast<object>().ToArray());
        // Prefers the exact culture. Otherwise it falls back to the culture named by the part
        // before the first hyphen, so "de-CH" selects "de". If neither exists, SelectedItem is set
        // to null.
        sourceCultureComboBox.SelectedItem = cultureInfos.FirstOrDefault(info => info.Value.Equals(selectedSourceCultureInfo)) ??
                                             cultureInfos.FirstOrDefault(info =>
                                                 ((CultureInfo)info.Value).Name == selectedSourceCultureInfo.Name.Split('-')[0]);
        conformanceLevelComboBox.LoadEnum(typeof(XliffVersion));
        conformanceLevelComboBox.SelectedEnum = selectedConformanceLevel;
        if (warningMessage == null)
        {
            translationWarningLabel.Visible = false;
            // Hiding a label also shrinks the form by that label's height, so no empty gap
            // remains.
            Height -= translationWarningLabel.Height;
        }
        else
        {
            translationWarningLabel.Text = warningMessage;
        }
        // The XLIFF version warning stays visible only for projects that contain captions.
        if (projectContainsCaptions)
        {
            return;
        }
        xliffVersionWarningLabel.Visible = false;
        Height -= xliffVersionWarningLabel.Height;
    }
}
