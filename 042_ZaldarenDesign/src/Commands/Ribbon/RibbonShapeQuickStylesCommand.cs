/*
 * Exposes a lazily created quick-styles gallery as this command's ribbon widget. Executing the
 * command does nothing; its job is to decide whether the gallery is enabled and to keep the
 * gallery's selection in step with the shapes. When the gallery raises QuickStyleSelected, the
 * command calls Update, which in turn refreshes the gallery selection. Subclasses can supply their
 * own gallery through CreateGalleryInstance.
 */
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonShapeQuickStylesCommand : BaseCommand, IRibbonWidgetCommand
    {
        protected RibbonShapeQuickStylesCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged |
                     ProjectEvent.ShapeSelectionChanged;
            QuickAccessKey = "SS";
        }

        public override string Text => string.Empty;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Enabling needs a project, a current slide, and no vector graphic shape in the
            // selection itself. If groups are selected, at least one of them must hold a child
            // that is not a vector graphic. For example, a selection of one group holding only
            // vector graphics makes All true, so the command is disabled. A group with no children
            // also counts as all vector graphics, because All on an empty sequence is true.
            Enabled = HasProject && ProjectProvider.CurrentSlide != null &&
                      !UI.Ribbon.FormatterContext.Shapes.OfType<IVectorGraphicShape>().Any() &&
                      (!UI.Ribbon.FormatterContext.Shapes.OfType<IGroup>().Any() || !UI.Ribbon.FormatterContext.Shapes.OfType<IGroup>().All(group => group.GetAllChildren(false).All(shape => shape is IVectorGraphicShape)));
            // The gallery exists only after Gallery has been read once, so nothing is refreshed
            // before then.
            if (gallery != null)
            {
                gallery.UpdateSelection();
            }
        }

        /// <summary>
        /// The handler forwards to the protected OnQuickStyleSelected, which ignores the event data
        /// and only re-runs Update.
        /// </summary>
        private void gallery_QuickStyleSelected(object? sender, QuickStyleEventArgs e)
        {
            OnQuickStyleSelected(e);
        }

        protected void OnQuickStyleSelected(QuickStyleEventArgs e)
        {
            Update();
        }

        protected virtual QuickStylesGallery CreateGalleryInstance()
        {
            return new QuickStylesGallery();
        }

        public QuickStylesGallery Gallery
        {
            get
            {
                // The gallery is created on first access; its Command and event handler are wired
                // only at that point, so they are attached once.
                if (gallery == null)
                {
                    gallery = CreateGalleryInstance();
                    gallery.Command = this;
                    gallery.QuickStyleSelected += gallery_QuickStyleSelected;
                }
                return gallery;
            }
        }

        public WidgetBase Widget => Gallery;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Only a gallery that was actually created is disposed; clearing the field makes a
                // later Gallery read create a new one.
                if (gallery != null)
                {
                    gallery.Dispose();
                    gallery = null;
                }
            }
        }

        private QuickStylesGallery gallery;
    }
}
