/*
 * Typed wrapper over CollectionBase for IPictureStyle items. Add, remove, lookup and copy go
 * through List, while Sort works on InnerList directly.
 */
using System.Collections;

namespace Zaldaren.Design;

public sealed class PictureStyleCollection : CollectionBase
{
    #region Public Methods

    public int Add(IPictureStyle style) => List.Add(style);

    /// <summary>
    /// Removing a style that is not in the list does nothing, because CollectionBase's own Remove
    /// throws ArgumentException on a missing item.
    /// </summary>
    public void Remove(IPictureStyle style)
    {
        if (List.Contains(style))
        {
            List.Remove(style);
        }
    }

    #endregion
    #region Properties

    public IPictureStyle this[int index]
    {
        get => (IPictureStyle)List[index];
        set => List[index] = value;
    }
    #endregion
    #region Methods

    public int IndexOf(IPictureStyle style) => List.IndexOf(style);

    public bool Contains(IPictureStyle style) => List.Contains(style);

    public void CopyTo(IPictureStyle[] array, int index) => List.CopyTo(array, index);

    /// <summary>
    /// The array is sized from Count, so it is a snapshot in list order that later changes to the
    /// collection do not touch.
    /// </summary>
    public IPictureStyle[] ToArray()
    {
        var array = new IPictureStyle[Count];
        CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// InnerList bypasses the CollectionBase change hooks, so sorting reorders items without
    /// validation callbacks.
    /// </summary>
    public void Sort(IComparer comparer) => InnerList.Sort(comparer);

    #endregion
}
