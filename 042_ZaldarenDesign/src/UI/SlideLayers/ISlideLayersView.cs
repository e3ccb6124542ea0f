/*
 * Side panel view for slide layers whose events mirror the panel's, adding New and replacing the
 * plain dim toggle with DimChangeRequested, which carries the requested bool. Unlike the panel, it
 * is handed a whole ISlideLayerManager to render from, can suspend rendering, shows dialogs by
 * DialogType, ends name edits and holds a settable ICommand. The visibility of the new, delete,
 * duplicate and dim controls, and the edit, delete, duplicate and dim states, are write-only and
 * pushed in by the owner.
 */
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Windows.Forms;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.SlideLayers
{
    public interface ISlideLayersView : ISidePanelBase
    {
        event EventHandler New;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Delete;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> EditProperties;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> SelectionChangeRequested;
        event EventHandler<EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>> MoveItemRequested;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Duplicate;
        event EventHandler<EventArgs<ISlideLayer, string>> EditName;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Copy;
        event EventHandler Paste;
        event EventHandler<SlideLayerMoveEventArgs> DragDropSlideLayer;
        event EventHandler<EventArgs<Action>> ShowContextMenu;
        event EventHandler GotFocus;
        event EventHandler LostFocus;
        event EventHandler<EventArgs<ISlideLayer>> ToggleVisibilityLock;
        event EventHandler<EventArgs<bool>> DimChangeRequested;

        //NOTE: there are sizing issues when this is set to true. It shrinks the control. 
        //It doesn't allow this control to have the correct size when we have a tall popup.
        bool NewDeleteDuplicateDimVisible { set; }

        /// <summary>
        /// Write-only state pushed in by the owner; the view exposes no getters for these values.
        /// </summary>
        bool CanEdit { set; }
        bool CanDelete { set; }
        bool CanDuplicate { set; }

        ICommand Command { get; set; }
        bool Dim { set; }

        void SetSelectedItem(ISlideLayer selectedItem);
        void SetSelectedItems(IEnumerable<ISlideLayer> selectedItems);
        void RenderItems(ISlideLayerManager controller);
        void SuspendRender();
        /// <summary>
        /// Takes the same ISlideLayerManager argument as RenderItems, unlike SuspendRender, which
        /// takes none.
        /// </summary>
        void ResumeRender(ISlideLayerManager controller);
        void ShowDialog(DialogType dialogType);
        void EndNameEdit();
        void Invalidate(bool invalidateChildren);
        void ResizeToFit();
        void Refresh();
    }
}
