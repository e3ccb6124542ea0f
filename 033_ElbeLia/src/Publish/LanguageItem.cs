/*
 * Wraps a culture as a list view row whose text, also returned by ToString, is the culture's
 * native display name.
 */
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Translation;

namespace ElbeLia.Publish;

public sealed class LanguageItem : ListViewItem {
    public CultureInfo CultureInfo { get; }

    public LanguageItem(CultureInfo cultureInfo) {
        CultureInfo = cultureInfo;
        Text = cultureInfo.DisplayNativeName();
    }

    public override string ToString() {
        return Text;
    }
}
