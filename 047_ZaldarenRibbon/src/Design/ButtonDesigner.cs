/*
 * Gives a ribbon button its design-time behavior, centred on an optional attached popup.
 * Initialize caches the designer host and selection service that the verb and mouse handlers use
 * later, so it must run first. A click in the drop-down area selects the popup, and Add Popup
 * creates and attaches one as an undoable step. A button with no text and no image gets a dotted
 * outline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;
using System.Collections;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Design
{
    internal class ButtonDesigner : WidgetDesigner
    {
        #region Fields
        private DesignerVerbCollection customVerbs;
        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;
        #endregion

        #region Initialization
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));
        }
        #endregion

        #region Associated components
        /// <summary>
        /// Lists the attached popup as an associated component, so design-time copy and delete
        /// carry it along with the button; with no popup the base set is returned.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                if (Button.PopupWidget != null)
                    return new Object[] { Button.PopupWidget };
                return base.AssociatedComponents;
            }
        }
        #endregion

        #region Adornments
        public override void DrawAdornments(RenderingContext context)
        {
            base.DrawAdornments(context);
            // Text is dereferenced directly, so it must not be null; only a button with no image
            // and empty text is outlined.
            if (Button.Image == null && Button.Text.Length == 0)
            {
                Rectangle borderBounds = Widget.Bounds;
                // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking both by one
                // keeps the dotted line inside the widget bounds.
                borderBounds.Width--;
                borderBounds.Height--;
                using(Pen pen = new Pen(SystemColors.ControlText))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    context.Graphics.DrawRectangle(pen, borderBounds);
                }
            }
        }
        #endregion

        #region Mouse Events
        protected internal override void OnSetCursor(Point position)
        {
            if (Button.PopupWidget != null && Button.DropDownStyle != DropDownStyle.None)
            {
                if (Button.DropDownBounds.Contains(position))
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;
                    return;
                }
            }
            base.OnSetCursor(position);
        }
        #endregion 

        #region Site defaults
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            // Clears the text and assigns the embedded default image, so a new button starts with
            // an image rather than the empty-button outline.
            base.OnSetComponentDefaults();
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Text"]);
            Button.Text = String.Empty;
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Text"], null, null);

            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Image"]);
            Button.Image = Image.FromStream((typeof(Button).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.defaultimage.png")));
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Image"], null, null);
        }
        #endregion

        #region Mouse support
        protected internal override void OnMouseDown(Point position)
        {
            if (Button.PopupWidget != null && Button.DropDownStyle != DropDownStyle.None)
            {
                if (Button.DropDownBounds.Contains(position))
                {
                    // Selects the popup in place of the button, and returning keeps the base
                    // mouse-down handling from running for this click.
                    selectionService.SetSelectedComponents(new Object[] { Button.PopupWidget }, SelectionTypes.MouseDown | SelectionTypes.Click);
                    return;
                }
            }
            base.OnMouseDown(position);
        }
        #endregion

        #region Design time verbs
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built once: customVerbs is assigned before Verbs is read again, so the inner
                // read skips this branch and returns base.Verbs, to which the Add Popup verb is
                // appended.
                if (customVerbs == null)
                {
                    customVerbs = new DesignerVerbCollection(new DesignerVerb[] {
                        new DesignerVerb("Add Popup", new EventHandler(OnAddPopup))
                    });
                    Verbs.AddRange(customVerbs);
                }
                return base.Verbs;
            }
        }

        private Button Button
        {
            get
            {
                return Component as Button;
            }
        }

        private void OnAddPopup(Object sender, EventArgs e)
        {
            // Does nothing when a popup is already attached, so the verb never replaces one.
            if (Button.PopupWidget != null)
                return;

            // Creation, default seeding and the PopupWidget assignment share this transaction so
            // they undo as one step; it is committed only after the assignment is reported.
            DesignerTransaction transaction = designerHost.CreateTransaction("Add Popup");

            Popup popup = (Popup)DesignerUtilities.CreateWidget(typeof(Popup), designerHost);
            ((ComponentDesigner)designerHost.GetDesigner(popup)).OnSetComponentDefaults();

            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["PopupWidget"]);
            Button.PopupWidget = popup;
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["PopupWidget"], null, null);
            transaction.Commit();

            selectionService.SetSelectedComponents(new Object[] { popup }, SelectionTypes.Replace);
        }
        #endregion
    }
}
