/*
 * Hosts the ribbon transition gallery widget. The gallery is built on first access to Gallery or
 * Widget. Picking an item raises TransitionSelected, whose handler writes the chosen transition to
 * TransitionContext inside one undo group. OnUpdate recomputes the enabled state and asks an
 * existing gallery to refresh its selection whenever one of the subscribed events, HistoryChanged
 * among them, triggers it.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Web;
using Widgets = Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonTransitionGallery : BaseCommand, IRibbonWidgetCommand
    {
        public override string Text => string.Empty;
        public override string ToolTipTitle => string.Empty;

        internal RibbonTransitionGallery()
        {
            this.Events = ProjectEvent.CurrentProjectChanged | 
                          ProjectEvent.CurrentSlideChanged |
                          ProjectEvent.HistoryChanged |
                          ProjectEvent.SlideTransitionChanged |
                          ProjectEvent.TimeManagerChanged;
            this.QuickAccessKey = "T";
        }            

        protected override void OnExecute(params object[] values)
        {
            
        }

        protected override void OnUpdate()
        {                       
            this.Visible = true;
            this.Enabled = HasProject && ProjectProvider.CurrentSlideBase != null   
                           && !EditingShapeState  && !EditingSlideDraw;
            // The ?. operator skips the refresh until the gallery has been created.
            this.gallery?.UpdateSelection();
        }

        private void gallery_TransitionSelected(object sender , TransitionSelectedEventArgs e)
        {   
            // Each selection is a separate undo step named with the slide transition transaction
            // name.
            using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.SlideTransitionTransactionName))
            {
                TransitionContext.SlideTransition = e.Transition;
            }
        }

        private TransitionGallery gallery;

        public TransitionGallery Gallery
        {
            get
            {
                // The TransitionSelected handler is attached only when the gallery is created, so
                // it runs once per selection.
                if (this.gallery == null)
                {
                    this.gallery = new TransitionGallery() { Command = this };               
                    this.gallery.TransitionSelected += this.gallery_TransitionSelected;
                }
                return this.gallery;
            }        
        }           

        public WidgetBase Widget => Gallery;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The gallery is disposed only if it was created. Clearing the field means a later
            // read of Gallery builds a new one.
            if(disposing)
            {
                if (this.gallery != null)
                {
                    this.gallery.Dispose();                   
                    this.gallery = null;
                }
            }
        }
    }
}
