/*
 * Presents one checkable combo box entry that stands for a whole set of language items. Its check
 * state summarizes theirs, and setting it pushes the new state down to each item that can be
 * checked; the other members return fixed values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Publishing;

[SuppressMessage("Usage", "CA2225:Operator overloads have named alternates",
    Justification = "<Pending>")]
internal sealed class AllLanguagesItem : IMetroCheckedComboBoxItem
{
    private readonly LanguageItem[] languageItems;

    public string Description => Properties.Resources.PublishAllLanguages;

    public string Warning => string.Empty;

    public bool CanSelect => true;

    public bool IsHeader => false;

    public bool IsEnabled => true;

    public Image? Image => null;

    public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

    public int ItemHeight => 28;

    public object? Value => null;

    public bool CanCheck => true;

    /// <summary>
    /// Reads Checked only when every item is checked and Unchecked only when every item is
    /// unchecked, and any mix gives Indeterminate. An empty array passes the first test and reads
    /// Checked.
    /// </summary>
    public CheckState CheckState
    {
        get
        {
            if (this.languageItems.All(lang => lang.CheckState == CheckState.Checked))
            {
                return CheckState.Checked;
            }

            if (this.languageItems.All(lang => lang.CheckState == CheckState.Unchecked))
            {
                return CheckState.Unchecked;
            }

            return CheckState.Indeterminate;
        }
        set
        {
            foreach (var lang in this.languageItems.Where(lang => lang.CanCheck))
            {
                lang.CheckState = value;
            }
        }
    }

    public AllLanguagesItem(LanguageItem[] languageItems)
    {
        this.languageItems = languageItems;
    }
}
