/*
 * Keeps a linear undo/redo history of RTF snapshots, where each entry records an action, its text
 * and the selections around it. currentindex marks the entry that matches the shown text, with -1
 * meaning none, and current mirrors that entry. The Start methods drop every entry after
 * currentindex before they append, so a new edit discards the redo branch. EndTransaction then
 * fills in the entry's final text and selection. Undo and Redo move currentindex and return the
 * item whose RTF should be shown, and DoClear restarts the history from one baseline entry.
 */
using System;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
    public sealed class PlainRichTextUndoRedoCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Public and writable, so outside code can move it without current being updated to match.
        /// </summary>
        public int currentindex = -1;
        /// <summary>
        /// Entry that the next Start or End call updates.
        /// </summary>
        private PlainRichTextUndoRedoItem current = null;

        public PlainRichTextUndoRedoCollection()
        {
        }

        public PlainRichTextUndoRedoItem Current
        {
            get
            {
                return current;
            }
            set
            {
                this.current = value;
            }
        }
        public PlainRichTextUndoRedoItem this[int index]
        {
            get
            {
                return (PlainRichTextUndoRedoItem)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Returns a new item with the earlier entry's Action and Rtf but the undone entry's
        /// selection. Example: entries [A,B,C] at index 2 give index 1, current B, and a copy of B
        /// carrying C's selection. From index 0 it moves to -1, clears current and returns null.
        /// </summary>
        public PlainRichTextUndoRedoItem Undo()
        {
            PlainRichTextUndoRedoItem returnitem = null;
            if (currentindex >= 0)
            {
                PlainRichTextUndoRedoItem currentitem = this[currentindex];
                currentindex--;
                if (currentindex >= 0)
                {
                    current = this[currentindex];
                    returnitem = new PlainRichTextUndoRedoItem(current.Action, current.Rtf);
                    returnitem.SelectionStart = currentitem.SelectionStart;
                    returnitem.SelectionLength = currentitem.SelectionLength;
                    return returnitem;
                }
                else
                {
                    currentindex = -1;
                    current = null;
                }
            }
            return null;
        }

        public PlainRichTextUndoRedoItem Redo()
        {
            // Hyperlink actions get a fresh item with the same Action, Rtf and start selection, so
            // changes the caller makes to it leave the stored entry untouched. Other actions
            // return the stored entry itself, and at the end of the list null is returned with
            // nothing changed.
            if (currentindex < this.Count - 1)
            {
                currentindex++;
                current = this[currentindex];
                if (current.Action == PlainRichTextUndoRedoActions.AddHyperLink || current.Action == PlainRichTextUndoRedoActions.EditHyperLink)
                {
                    PlainRichTextUndoRedoItem returnitem = new PlainRichTextUndoRedoItem(current.Action, current.Rtf);
                    returnitem.SelectionStart = current.SelectionStart;
                    returnitem.SelectionLength = current.SelectionLength;
                    return returnitem;
                }
                return current;
            }
            return null;
        }

        /// <summary>
        /// The current entry first takes rtf. With no current entry, or one without a hyperlink id,
        /// an AddHyperLink entry tagged with id is appended. If the current entry has this id, an
        /// EditHyperLink entry is appended instead; it keeps Guid.Empty as its id, so the next call
        /// takes the AddHyperLink branch. A current entry with another id only gets the RTF.
        /// </summary>
        public void StartHyperlinkTransaction(Guid id, int selectionstart, int selectionlength, string rtf)
        {
            if (current != null)
            {
                current.Rtf = rtf;
            }
            if (current == null || (current != null && current.HyperLinkId == Guid.Empty))
            {
                // Drops the entries after currentindex, which are the ones Redo could still reach.
                while (Count - 1 > currentindex)
                {
                    Delete(this[Count - 1]);
                }
                current = new PlainRichTextUndoRedoItem(PlainRichTextUndoRedoActions.AddHyperLink, rtf);
                current.HyperLinkId = id;
                current.SelectionStart = selectionstart;
                current.SelectionLength = selectionlength;
                currentindex = this.Add(current); 
            }
            else if (current != null && current.HyperLinkId == id)
            {
                while (Count - 1 > currentindex)
                {
                    Delete(this[Count - 1]);
                }
                current = new PlainRichTextUndoRedoItem(PlainRichTextUndoRedoActions.EditHyperLink, rtf);
                currentindex = this.Add(current);
                current.SelectionStart = selectionstart;
                current.SelectionLength = selectionlength;
            }
        }

        public void StartTransaction(PlainRichTextUndoRedoActions action, string rtf)
        {
            StartTransaction(action, rtf, false, 0, 0);
        }

        /// <summary>
        /// Consecutive edits with the same action are merged by overwriting the current entry. A
        /// new entry is appended when there is none, when the action differs, or when isnewline is
        /// set. With isnewline and the same action, the old entry is updated and a new one is added
        /// after it.
        /// </summary>
        public void StartTransaction(PlainRichTextUndoRedoActions action, string rtf, bool isnewline, int selectionstart, int selectionlength)
        {
            if (currentindex != this.Count - 1)
            {
                while (Count - 1 > currentindex)
                {
                    Delete(this[Count - 1]);
                }
            }
            if (current != null && current.Action == action)
            {
                current.Rtf = rtf;
                current.SelectionStart = selectionstart;
                current.SelectionLength = selectionlength;
            }
            if (current == null || (current != null && current.Action != action) || isnewline)
            {
                current = new PlainRichTextUndoRedoItem(action, rtf);
                currentindex = Add(current);
                current.SelectionStart = selectionstart;
                current.SelectionLength = selectionlength;
            }
        }

        /// <summary>
        /// Also overwrites the start selection with the final one, so start and end selections end
        /// up equal.
        /// </summary>
        public void EndEffectTransaction(string rtf, int selectionstart, int selectionlength)
        {
            EndTransaction(rtf, selectionstart, selectionlength);
            if (current != null)
            {
                current.SelectionStart = selectionstart;
                current.SelectionLength = selectionlength;
            }
        }
        
        public void EndTransaction(string rtf, int selectionstart, int selectionlength)
        {
            if (current != null)
            {
                current.Rtf = rtf;
                current.EndSelectionStart = selectionstart;
                current.EndSelectionLength = selectionlength;
            }
        }

        /// <summary>
        /// Name of the step Undo would leave; empty at -1.
        /// </summary>
        public string UndoActionName
        {
            get
            {
                if (currentindex >= 0)
                {
                    PlainRichTextUndoRedoItem action = this[currentindex];
                    if (action != null)
                    {
                        return CommonUtils.GetLocalizedDescription(action.Action);
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Name of the entry after currentindex; empty at the end of the list and while
        /// currentindex is -1.
        /// </summary>
        public string RedoActionName
        {
            get
            {
                if (currentindex + 1 <= this.Count - 1 && currentindex + 1 > 0)
                {
                    PlainRichTextUndoRedoItem action = this[currentindex + 1];
                    if (action != null)
                    {
                        return CommonUtils.GetLocalizedDescription(action.Action);
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Index 0 is not counted, so the baseline entry that DoClear adds is never offered as an
        /// undo step.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return currentindex > 0;
            }
        }
        
        public bool CanRedo
        {
            get
            {
                return currentindex < this.Count - 1;
            }
        }

        /// <summary>
        /// The None entry holding rtf becomes index 0 and current, and it is the baseline where
        /// later Undo calls stop.
        /// </summary>
        public void DoClear(string rtf)
        {
            this.Clear();
            currentindex = -1;
            current = null;
            StartTransaction(PlainRichTextUndoRedoActions.None, rtf);
        }

        /// <summary>
        /// Skips items already in the list and returns the item's index either way, so one instance
        /// never appears twice.
        /// </summary>
        public int Add(PlainRichTextUndoRedoItem item)
        {
            if (!this.List.Contains(item))
            {
                return this.List.Add(item);
            }
            return this.List.IndexOf(item);
        }

        /// <summary>
        /// Returns true when item is no longer in the list, including when it was never there.
        /// </summary>
        public bool Delete(PlainRichTextUndoRedoItem item)
        {
            int index =  this.List.IndexOf(item);
            if (index != -1)
            {
                this.List.RemoveAt(index);
            }
            return (!(this.List.Contains(item)));
        }
    }
}
