/*
 * Copies the shapes being dragged onto the focused layer. OnUpdate enables the command only when
 * every selected shape can be copied and the slide accepts pasting them. OnExecute then drops them
 * as a copy inside one undo group while the current slide batches its updates.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands;

public sealed class ShapeCopyHereCommand : BaseCommand {
    private ShapeCopyHereCommand() {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.Copy);
        Events = ProjectEvent.None;
    }

    public override string Text => Properties.Resources.ShapeCopyHereCommandText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values) {
        if (Stage.Layers.IsDragging && Stage.FocusedLayer is not null) {
            ISlideBase slide = ProjectProvider.CurrentSlideBase;
            using (slide.BeginUpdate()) {

                using (IUndoGroup undo = UndoManager.BeginUndoGrouping(Properties.Resources.ShapeCopyHereCommandTransactionName)) {
                    // The slide's shape collection is recorded before the drop, so the whole copy
                    // undoes in one step.
                    undo.Add(slide.Shapes);

                    // Setting the copy flag before DropHere makes the drop a copy rather than a
                    // move.
                    Stage.FocusedLayer.IsCopyOperation = true;
                    Stage.FocusedLayer.DropHere();
                }
            }
        }
    }

    protected override void OnUpdate() {
        Visible = true;
        Enabled = true;

        // This holds the slide of the last shape visited; with no shapes selected it stays null,
        // and the command stays enabled.
        ISlideBase slide = null;
        IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
        foreach (IShape shape in shapes) {
            slide = shape.Slide;
            if (!shape.Slide.CanCopy(shape)) {
                Enabled = false;
                break;
            }
        }

        if (slide is not null && Enabled) {
            Enabled = slide.CanPaste(shapes);
        }
    }
}
