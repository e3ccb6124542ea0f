/*
 * Adds the picture recolor button. Its popup offers two ways to pick: preset recolors, and a
 * color-variation picker. Each pick is applied under a wait cursor as one undo step, through
 * PictureRecolor or PictureVariation. Executing the button does nothing. It is enabled only when a
 * project exists and a picture is selected.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureRecolorCommand : BaseCommand, IRibbonPopupCommand
{
        /// <summary>
        /// Created lazily by Popup; both handlers are attached when it is created.
        /// </summary>
        private PictureRecolorRibbonPopup popup;

        internal RibbonPictureRecolorCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.ImageColor_16x);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
            // OnUpdate replaces this with the real enabled test.
            Enabled = true;
        }

        public override string Text => Properties.Resources.Recolor;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PictureRecolorToolTip;

        protected override void OnExecute(params object[] values)
        {
            // intentionally empty
        }

        protected override void OnUpdate()
        {
            // This is refreshed on project-changed and selection-changed events.
            Enabled = HasProject && FormatterContext.Picture != null;
            Visible = true;
        }

        /// <summary>
        /// Handles the preset recolor choices from the popup.
        /// </summary>
        void popup_PictureRecolorSelected(object sender, PictureRecolorEventArgs e)
        {
            using (new WaitCursor())
            {
                // Wrapping the change in an undo group makes it a single undo step.
                using (UndoManager.BeginUndoGrouping(Properties.Resources.RecolorPicture))
                {
                    FormatterContext.PictureRecolor = e.Recolor; 
                }
            }
        }

        /// <summary>
        /// Handles a color from the popup's Variations picker and applies it as a variation, which
        /// is separate from the preset recolor.
        /// </summary>
        void Variations_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            using (new WaitCursor())
            {
                using (UndoManager.BeginUndoGrouping(Properties.Resources.RecolorPicture))
                {
                    // Only the color of the pick is used here; the color context is not checked.
                    FormatterContext.PictureVariation = e.Color;
                }
            }
        }

        #region IRibbonPopupCommand Members
        
        public IRibbonPopup Popup
        {
            get
            {
                if (popup == null)
                {
                    popup = new PictureRecolorRibbonPopup();
                    popup.PictureRecolorSelected += popup_PictureRecolorSelected;
                    // Both the popup's own event and the Variations picker's event are attached
                    // only here, so each handler is added once.
                    popup.Variations.ColorPicked += Variations_ColorPicked;
                }
                
                return popup;
            }
        }
        
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The popup is released only on an explicit dispose, and only if it was ever opened.
            if (disposing && popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }

        #endregion
}
