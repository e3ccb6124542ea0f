/*
 * Ribbon command that inserts a button shape. The constructor points the inherited control-insert
 * logic at ButtonShape with the Button renderer. The properties supply the caption, tooltip and
 * undo transaction text, plus the image region and text offset used when drawing. After the base
 * class adds a shape, the new button gets the default style and appearance without recording extra
 * undo steps.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using System;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonButtonCommand : NewButtonControlCommand
    {

        internal RibbonButtonCommand()
        {
            // Shape type and renderer type are set together so the inherited insert creates a
            // ButtonShape and draws it with the button renderer.
            this.ShapeType = typeof(ButtonShape);
            this.ShapeRendererType = ShapeRendererType.Button;
        }


        #region Properties

        public override string Text
        {
            get { return Resources.AndButton; }
        }

        public override string ToolTipTitle
        {
            get
            {
                // German culture gets its own tooltip resource, and every other culture uses the
                // general one.
                if (Workspace.ZaldarenCulture == ZaldarenCultureCode.German)
                    return Resources.ButtonInGerman;

                return Resources.Button;
            }
        }

        protected override string TransactionName
        {
            get { return Resources.InsertButton; }
        }

        protected override Rectangle ImageRectangle
        {
            // Fixed region at x 0, y 58, 200 wide and 58 high, handed to the base class.
            get { return new Rectangle(0, 58, 200, 58); }
        }

        protected override int TextTopOffset
        {
            get { return 10; }
        }

        protected override bool ShouldDrawText
        {
            get { return true; }
        }

        #endregion

        protected override void OnAddShape(StageOperationEventArgs e)
        {
            // The base runs first so the shape is already added, and only shapes implementing
            // IButtonShape get the defaults below.
            base.OnAddShape(e);

            if (e.Shape is IButtonShape shape)
            {
                // Undo registration is off, so setting the style and appearance records no undo
                // entries of its own.
                using (UndoManager.DisableUndoRegistration())
                {
                    shape.Style = ButtonStyle.Default;
                    shape.SetDefaultShapeAppearance();
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Visible is forced to true after the base update, overriding whatever the base set.
            this.Visible = true;
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            base.OnCheckChanged(e);
            // Re-runs the update after the checked state changes so the command's state is
            // recomputed.
            this.Update();
        }

    }
}
