/*
 * Wraps either a player string table or a group name as a Metro combo box item; group-name items
 * have no table, so they act as unselectable headers showing that name, while table items show the
 * table's display name.
 */
using System.Drawing;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerTemplate;

internal sealed class StringTableComboBoxItem : IMetroComboBoxItem
{
    private readonly string groupName;
    private readonly IPlayerStringTable stringTable;

    public StringTableComboBoxItem(IPlayerStringTable stringTable)
    {
        this.stringTable = stringTable;
    }

    public StringTableComboBoxItem(string groupName)
    {
        this.groupName = groupName;
    }

    /// <summary>
    /// Headers yield null here.
    /// </summary>
    public object Value => stringTable;

    public string Description => ToString();

    public string Warning => string.Empty;

    public bool CanSelect => !IsHeader;

    /// <summary>
    /// Header status depends only on a null table, so a null table passed in also becomes a header.
    /// </summary>
    public bool IsHeader => stringTable == null;

    public bool IsEnabled => true;

    public Image Image => null;

    public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

    public int ItemHeight => 24;

    public override string ToString()
    {
        if (stringTable == null)
        {
            return groupName;
        }

        return stringTable.DisplayName;
    }
}
