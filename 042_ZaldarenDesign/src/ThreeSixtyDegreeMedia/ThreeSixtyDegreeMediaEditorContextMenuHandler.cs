/*
 * Replaces the browser's own context menu with a ribbon-style popup over the editor.
 * RunContextMenu builds a BrowserContextMenuPopup from the CEF menu model and the registered
 * custom commands, then posts the showing step to the editor's message loop. If the popup has no
 * visible items, it is torn down without being shown. Choosing a browser item passes that command
 * and the held modifier keys to the CEF callback, and disposing the popup cancels a callback that
 * was never used. When the popup leaves its host, a posted teardown disposes it and clears the
 * custom commands, so commands must be registered again before each menu.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using CefSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using static Zaldaren.Design.Properties.Resources;
using IMenuModel = CefSharp.IMenuModel;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    internal sealed class ThreeSixtyDegreeMediaEditorContextMenuHandler : IContextMenuHandler, IDisposable
    {
        private readonly IThreeSixtyDegreeMediaEditor editor;
        /// <summary>
        /// The popup for the menu now open, or null between menus; each RunContextMenu replaces it.
        /// </summary>
        private BrowserContextMenuPopup contextMenu;
        /// <summary>
        /// Custom commands are appended after the browser items, and TeardownContextMenu empties
        /// this list, so a registration lasts for one menu only.
        /// </summary>
        private readonly IList<Zaldaren.Windows.Forms.ICommand> customCommands = new List<Zaldaren.Windows.Forms.ICommand>();

        public ThreeSixtyDegreeMediaEditorContextMenuHandler(IThreeSixtyDegreeMediaEditor editor)
        {
            this.editor = editor;
        }

        public void ClearRegisteredCommands()
        {
            customCommands.Clear();
        }

        public void RegisterCustomCommand(Zaldaren.Windows.Forms.ICommand command)
        {
            customCommands.Add(command);
        }

        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
        }

        /// <summary>
        /// Returning false leaves command handling to CEF's default path.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return false;
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        /// <summary>
        /// Returning true tells CEF this handler owns the menu and will answer through the callback
        /// later. The popup is built now, but the mouse position is read only when the posted
        /// lambda runs.
        /// </summary>
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            SetupContextMenu(model, callback);

            editor.BeginInvoke(new MethodInvoker(() =>
            {
                // With no visible items nothing would appear and PopupHidden would never fire, so
                // teardown is done here directly instead.
                if (contextMenu.HasMenuItems)
                    contextMenu.ShowStandalone(editor, editor.PointToClient(editor.GetMousePosition()));
                else
                    TeardownContextMenu();
            }));

            return true;
        }

        /// <summary>
        /// The event is raised from inside the popup's own OnRemovedFromHost, so disposal is posted
        /// and runs after that call returns.
        /// </summary>
        private void OnPopupHidden(object sender, EventArgs e)
        {
            editor.BeginInvoke(new MethodInvoker(TeardownContextMenu));
        }

        private void SetupContextMenu(IMenuModel model, IRunContextMenuCallback callback)
        {
            contextMenu = new BrowserContextMenuPopup(model, callback, customCommands);
            contextMenu.PopupHidden += OnPopupHidden;
        }

        private void TeardownContextMenu()
        {
            // Teardown hides and disposes the popup before unhooking and dropping it; disposal
            // also cancels any unanswered CEF callback.
            customCommands.Clear();
            contextMenu?.HidePopup();
            contextMenu?.Dispose();
            if (contextMenu != null)
                contextMenu.PopupHidden -= OnPopupHidden;
            contextMenu = null;
        }

        public void Dispose()
        {
            TeardownContextMenu();
        }

        /// <summary>
        /// Reads the live keyboard state when called. For example, holding LeftCtrl and RightShift
        /// gives ControlDown | ShiftDown | IsLeft | IsRight, and nothing held returns the argument
        /// unchanged.
        /// </summary>
        private static CefEventFlags GetModifierKeys(CefEventFlags modifiers = CefEventFlags.None)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
                modifiers |= CefEventFlags.ControlDown | CefEventFlags.IsLeft;
            if (Keyboard.IsKeyDown(Key.RightCtrl))
                modifiers |= CefEventFlags.ControlDown | CefEventFlags.IsRight;
            if (Keyboard.IsKeyDown(Key.LeftShift))
                modifiers |= CefEventFlags.ShiftDown | CefEventFlags.IsLeft;
            if (Keyboard.IsKeyDown(Key.RightShift))
                modifiers |= CefEventFlags.ShiftDown | CefEventFlags.IsRight;
            if (Keyboard.IsKeyDown(Key.LeftAlt))
                modifiers |= CefEventFlags.AltDown | CefEventFlags.IsLeft;
            if (Keyboard.IsKeyDown(Key.RightAlt))
                modifiers |= CefEventFlags.AltDown | CefEventFlags.IsRight;

            return modifiers;
        }

        private sealed class BrowserContextMenuPopup : RibbonMenuContextPopup
        {
            private IRunContextMenuCallback callback;
            /// <summary>
            /// Counts only visible items; hidden items are still added to the menu but do not
            /// count.
            /// </summary>
            private int numMenuItems;

            public bool HasMenuItems => numMenuItems > 0;
            public event EventHandler PopupHidden;

            public BrowserContextMenuPopup(IMenuModel model, IRunContextMenuCallback callback, IList<Zaldaren.Windows.Forms.ICommand> customCommands)
            {
                this.callback = callback;

                // Every browser item is added only if the model contains its command, in the order
                // spelling, clipboard, select all, custom.
                AddMenuItemIfPresent(model, CefMenuCommand.SpellCheckNoSuggestions, NoSpellingSuggestions, "spellCheckSuggestions");
                // Each id from 200 to 204 that the model contains becomes an item that carries the
                // model's own label.
                for (var i = 200; i <= 204; i++)
                {
                    var cefMenuCommand = (CefMenuCommand)i;
                    AddMenuItemIfPresent(model, cefMenuCommand, model.GetLabel(cefMenuCommand), "spellCheckSuggestions");
                }

                AddMenuItemIfPresent(model, CefMenuCommand.Cut, CutCommandText, "clipboard", StockResources.GetSharedImage(StockImages.Cut16));
                AddMenuItemIfPresent(model, CefMenuCommand.Copy, CopyCommandText, "clipboard", StockResources.GetSharedImage(StockImages.Copy16));
                AddMenuItemIfPresent(model, CefMenuCommand.Paste, PasteCommandText, "clipboard", StockResources.GetSharedImage(StockImages.Paste16));
                AddMenuItemIfPresent(model, CefMenuCommand.SelectAll, SelectAllCommandText, "selectAll");

                if (customCommands.Any())
                {
                    // Custom items run their own ICommand and are not wired to the CEF callback.
                    foreach (var command in customCommands)
                        AddMenuItem("customCommands", command);
                }
            }

            public override void ShowStandalone(Control control, Point position)
            {
                try
                {
                    base.ShowStandalone(control, position, false, null);
                }
                catch
                {
                }
            }

            protected override void OnRemovedFromHost(Ribbon.Controls.SandRibbonControlBase hostControl)
            {
                base.OnRemovedFromHost(hostControl);
                // Raised after the base removal; the handler uses it to schedule teardown.
                PopupHidden?.Invoke(this, EventArgs.Empty);
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                // If no item was chosen, the callback is still set and CEF is told the menu was
                // cancelled; after Continue it is null and this does nothing.
                Cancel();
            }

            private void AddMenuItem(string groupName, Zaldaren.Windows.Forms.ICommand command)
            {
                var menuItem = new RibbonMenuItem
                {
                    GroupName = groupName,
                    Command = command
                };
                AddMenuItem(menuItem);
            }

            private void AddMenuItemIfPresent(IMenuModel model, CefMenuCommand cefMenuCommand, string name, string groupName, Image icon = null)
            {
                // GetIndexOf returns -1 when the model lacks the command, and then no item is
                // added.
                if (model.GetIndexOf(cefMenuCommand) == -1)
                    return;

                var menuItem = new RibbonMenuItem(name)
                {
                    GroupName = groupName,
                    Image = icon,
                    Enabled = model.IsEnabled(cefMenuCommand),
                    Visible = model.IsVisible(cefMenuCommand)
                };
                // The closure captures this item's command id, so each item continues with its own
                // command.
                menuItem.Activate += (sender, args) => Continue(cefMenuCommand);
                AddMenuItem(menuItem);
            }

            private void AddMenuItem(RibbonMenuItem menuItem)
            {
                Menu.Items.Add(menuItem);
                numMenuItems += menuItem.Visible ? 1 : 0;
            }

            private void Continue(CefMenuCommand menuCommand)
            {
                callback?.Continue(menuCommand, ThreeSixtyDegreeMediaEditorContextMenuHandler.GetModifierKeys());
                // Clearing the callback means CEF receives only one answer, either Continue or
                // Cancel, never both.
                callback = null;
            }

            private void Cancel()
            {
                callback?.Cancel();
                callback = null;
            }
        }
    }
}
