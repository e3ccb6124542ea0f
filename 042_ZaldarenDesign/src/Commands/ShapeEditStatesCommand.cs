/*
 * Switches editing to a shape-state container when the formatter context exposes states. If no
 * state is current, or the current one is itself a shape, it falls back to the default state. It
 * then sets that container as the project's current one.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class ShapeEditStatesCommand : BaseCommand {
    private ShapeEditStatesCommand() {
        Image = StockResources.GetSharedImage(StockImages.Region);
        Events |= ProjectEvent.ShapeSelectionChanged;
        Enabled = false;
        QuickAccessKey = "N";
    }


    public override string Text => Properties.Resources.ShapeEditStatesCommandText;

    public override string ToolTipTitle => Properties.Resources.ShapeEditStatesCommandToolTipTitle;

    protected override void OnExecute(params object[] values) {
        IShapeStates states = FormatterContext.ShapeStates;
        if (states is not null) {
            // The null-conditional turns the using into a no-op when there is no undo manager.
            using (UndoManager?.DisableUndoRegistration()) {

                IShapeStateInfo container = FormatterContext.ShapeState;

                if (container is null || container is IShape) {
                    container = states.Default as IShapeStateInfo;
                }

                // The as cast yields null when the chosen container is not an IShapeState.
                ProjectProvider.CurrentShapeContainer = container as IShapeState;

            }
        }
    }

    protected override void OnUpdate() {
        Enabled = true;
        Visible = true;
    }
}
