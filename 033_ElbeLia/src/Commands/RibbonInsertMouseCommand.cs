using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Opens the mouse cursor popup; enabled only while editing a regular slide in slide view and
    /// not a shape state.
    /// </summary>
    public sealed class RibbonInsertMouseCommand : BaseCommand, IRibbonPopupCommand
    {
        internal RibbonInsertMouseCommand()
        {
            Image = SR.GetSharedImage(SharedImages.Base6);
            // No keyboard shortcut is assigned.
            Shortcut = System.Windows.Forms.Shortcut.None;
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "MO";
        }

        public override string Text
        {
            get { return Properties.Resources.Mouse; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.InsertMouseToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            base.OnCheckChanged(e);
            // Toggling the checked state re-evaluates availability immediately, without waiting
            // for a project event.
            Update();
        }

        protected override void OnUpdate()
        {
            Enabled = EditingSlide && !EditingShapeState && ProjectProvider.CurrentSlideBase is Design.ISlide &&
                      View == Zaldaren.Enums.ProjectViewType.Slide;
            Visible = true;
        }

        private RibbonPopup popup;

        public IRibbonPopup Popup
        {
            // The popup is created on first access and disposed with the command.
            get { return popup ?? (popup = new MouseCursorPopup()); }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }
    }
}
