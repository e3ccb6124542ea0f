/*
 * Typed list of DropDownListItem built on CollectionBase, which the drop-down button fills and
 * then copies into the popup.
 */
using System.Collections;

namespace Zaldaren.Windows.Forms;

public sealed class DropDownCollection : CollectionBase
{
    public DropDownListItem this[int index]
    {
        get => (DropDownListItem)List[index];
        set => List[index] = value;
    }

    /// <summary>
    /// Adding an item that is already present returns its existing index instead of adding it
    /// again. Adding one item twice to an empty list returns 0 both times, and Count stays 1.
    /// </summary>
    public int Add(DropDownListItem item)
    {
        return List.Contains(item) ? List.IndexOf(item) : List.Add(item);
    }

    public void Delete(DropDownListItem item)
    {
        List.Remove(item);
    }

    public void ClearList()
    {
        List.Clear();
    }

    public bool Contains(DropDownListItem item)
    {
        return List.Contains(item);
    }

    public DropDownListItem[] AsArray()
    {
        var res = new DropDownListItem[Count];
        for (var i = 0; i < Count; i++)
        {
            res[i] = this[i];
        }
        return res;
    }
}
