/*
 * Disposable panel control that lists slide layers and also paints collapsible borders. User
 * actions leave the panel as events that carry the affected layers: copy, delete, duplicate,
 * property edits, renames with the new name, moves with an operation, drag-drop, selection
 * requests, context menu requests with an Action, visibility lock toggles and dim toggles. The
 * owner pushes state back in through SetItems, the selection setters and write-only flags. Common
 * control members such as location, size, dock and tab index are repeated, so callers can lay the
 * panel out through this interface alone.
 */
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Windows.Forms;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.SlideLayers
{
    public interface ISlideLayersPanel : IDisposable, ICollapsibleControlBorderPainter
    {
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Copy;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Delete;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> Duplicate;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> EditProperties;
        event EventHandler<EventArgs<ISlideLayer, string>> EditName;
        event EventHandler<EventArgs<SlideLayerMoveOperation, IEnumerable<ISlideLayer>>> MoveItemRequested;
        event EventHandler Paste;
        event EventHandler<EventArgs<IEnumerable<ISlideLayer>>> SelectionChangeRequested;
        event EventHandler<EventArgs<Action>> ShowContextMenu;
        event EventHandler<SlideLayerMoveEventArgs> DragDropSlideLayer;
        event EventHandler GotFocus;
        event EventHandler LostFocus;
        event EventHandler<EventArgs<ISlideLayer>> ToggleVisibilityLock;
        event EventHandler ToggleDimRequested;

        Color BackColor { get; set; }
        DockStyle Dock { get; set; }
        Point Location { get; set; }
        string Name { get; set; }
        Size Size { get; set; }
        int TabIndex { get; set; }

        /// <summary>
        /// Write-only flags: the owner sets them but cannot read them back through this interface.
        /// </summary>
        bool NewDeleteDuplicateVisible { set; }
        bool CanEdit { set; }

        void ResizeToFit();
        bool HandleKeys(Keys keyData);
        void BringToFront();
        void OnEditProperties();
        void OnEditProperties(ISlideLayer slideLayer);
        void DuplicateSelected();
        void OnPaste();
        void CopySelected();
        void DeleteSelectedItems();
        void SetSelectedItem(ISlideLayer selectedItem);
        void SetSelectedItems(IEnumerable<ISlideLayer> selectedItems);
        void SetItems(IEnumerable<ISlideLayer> slideLayers);
        void CancelNameEdit();
    }
}
