/*
 * Keeps a list of IAnswer items without duplicates and reorders it, either by moving list entries
 * or, for shapes, by swapping their positions on the slide. Sort is called first by CopyTo,
 * ToArray, SelectNext, Promote and Demote, so the stored order changes as a side effect of reading
 * or moving. When every item is an IShape the order follows LocationComparer, and Promote and
 * Demote swap Location rectangles and sort again. Otherwise items are sorted with the default
 * comparison and moved by removing and reinserting.
 */
using System;
using System.Collections;
using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes;

public sealed class AnswerCollection : CollectionBase
{
    public int Add(IAnswer answer)
    {
        if (answer == null)
        {
            throw new ArgumentNullException(nameof(answer));
        }

        // Adding an answer that is already present leaves the list unchanged and returns its
        // current index, which keeps entries unique.
        return List.Contains(answer) ? List.IndexOf(answer) : List.Add(answer);
    }

    public void Remove(IAnswer answer)
    {
        if (answer == null)
        {
            throw new ArgumentNullException(nameof(answer));
        }

        // Removing an answer that is not in the list does nothing instead of raising an error.
        if (List.Contains(answer))
        {
            List.Remove(answer);
        }
    }

    public IAnswer this[int index]
    {
        get => (IAnswer)List[index];
        set => List[index] = value;
    }

    public int IndexOf(IAnswer answer)
    {
        if (answer == null)
        {
            throw new ArgumentNullException(nameof(answer));
        }

        return List.IndexOf(answer);
    }

    public bool Contains(IAnswer answer)
    {
        if (answer == null)
        {
            throw new ArgumentNullException(nameof(answer));
        }

        return List.Contains(answer);
    }

    public void CopyTo(IAnswer[] array, int index)
    {
        // Sorts in place before copying, so the array comes out in the order the reordering
        // methods use, and the collection itself is left sorted.
        Sort();
        List.CopyTo(array, index);
    }

    public IAnswer[] ToArray()
    {
        var array = new IAnswer[Count];
        CopyTo(array, 0);
        return array;
    }

    public void Sort()
    {
        // One item that is not a shape makes location ordering impossible, so the whole list falls
        // back to the default element comparison.
        foreach (var item in InnerList)
        {
            if (item is not IShape)
            {
                InnerList.Sort();
                return;
            }
        }

        Sort(new LocationComparer());
    }

    public void Sort(IComparer comparer)
    {
        InnerList.Sort(comparer);
    }

    public void SelectNext(IAnswer answer)
    {
        Sort();
        // An answer that is not in the list gives IndexOf -1, so nextIndex becomes 0, and the last
        // answer is clamped to its own index.
        var nextIndex = IndexOf(answer) + 1;
        if (nextIndex > Count - 1)
        {
            nextIndex = Count - 1;
        }

        if (nextIndex > 0 && this[nextIndex] is IShape)
        {
            (this[nextIndex] as IShape).SelectOnly(SelectionReason.Unknown);
        }
    }

    public void Promote(IAnswer answer)
    {
        if (Count <= 1)
        {
            return;
        }

        Sort();
        var index = IndexOf(answer);
        // An answer that is already first, or not found (-1), has nothing above it to swap with.
        if (index <= 0)
        {
            return;
        }

        if (this[index - 1] is IShape aboveShape && answer is IShape currentShape)
        {
            var aboveLoc = aboveShape.Location;
            var currentLoc = currentShape.Location;
            // padding is the vertical gap between the two shapes. For example, if above spans Top
            // 10 to Bottom 30 and current has Top 40 and Height 15, padding is 10, current moves
            // to Top 10, and the above shape moves to 10 + 15 + 10 = 35, so the gap is kept.
            var padding = currentLoc.Top - aboveLoc.Bottom;
            // preserve currentShape size, but move it to the top left of above
            currentShape.Location = new RectangleF(
                aboveLoc.Left,
                aboveLoc.Top,
                currentLoc.Width,
                currentLoc.Height);

            // preserve above Shape's size, but move it below current's new top
            aboveShape.Location = new RectangleF(
                currentLoc.Left,
                aboveLoc.Top + currentLoc.Height + padding,
                aboveLoc.Width,
                aboveLoc.Height);

            // The positions changed, so sorting again makes the list order match the new layout.
            Sort();
        }
        else
        {
            Remove(answer);
            // Remove shifts later items down one slot, so index - 1 is still the slot of the item
            // that was above.
            InnerList.Insert(index - 1, answer);
        }
    }

    public void Demote(IAnswer answer)
    {
        if (Count <= 1)
        {
            return;
        }

        Sort();
        var index = IndexOf(answer);

        // An answer in the last place has nothing below it to swap with.
        if (index >= Count - 1)
        {
            return;
        }

        if (answer is IShape aboveShape && this[index + 1] is IShape belowShape)
        {
            var aboveLoc = aboveShape.Location;
            var belowLoc = belowShape.Location;
            // Works like Promote in the other direction: the lower shape takes the current shape's
            // top-left corner, and the current shape lands below it, offset by the lower shape's
            // height plus the same gap.
            var padding = belowLoc.Top - aboveLoc.Bottom;

            // preserve below Shape's size, but move it to the top left of current shape
            belowShape.Location = new RectangleF(
                aboveLoc.Left,
                aboveLoc.Top,
                belowLoc.Width,
                belowLoc.Height);

            // preserve current shape's size, but move it below the other shape's new top
            aboveShape.Location = new RectangleF(
                belowLoc.Left,
                aboveLoc.Top + belowLoc.Height + padding,
                aboveLoc.Width,
                aboveLoc.Height);

            Sort();
        }
        else
        {
            Remove(answer);
            // After Remove the next item slides to index, so inserting at index + 1 puts the answer
            // after it.
            InnerList.Insert(index + 1, answer);
        }
    }
}
