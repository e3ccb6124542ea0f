/*
 * Acts as a warning marker for a state-change trigger: it carries no text or colour. It shows an
 * image and tooltip only when some of the trigger's state objects lack the state the trigger
 * names. GetShapes resolves StatesObjectsGuids to shapes and skips unresolved ones. Image and
 * Tooltip both test each shape with TriggerObjectHelper.ShapeHasState.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class StateChangeFlagBlock : Block
    {
        private readonly ITrigger trigger;

        public override string DisplayText => string.Empty;

        public override Color Color => Color.Empty;

        public override Color SelectedColor => Color.Empty;

        public override Image Image
        {
            get
            {
                // There is no image when the state name is empty or every shape has the state. An
                // empty shape list also gives no image, because All is true for it.
                return !string.IsNullOrEmpty( trigger.StateName) && !GetShapes().All(shape => TriggerObjectHelper.ShapeHasState(shape, trigger.StateName))
                    ? StockResources.GetSharedImage((StockImages) 762)
                    : null;
            }
        }

        public override string Tooltip
        {
            get
            {
                List<string> list = GetShapes().Where(shape => !TriggerObjectHelper.ShapeHasState(shape, trigger.StateName)).Select(shape => shape.DisplayName).ToList();
                // Two or more missing shapes use the many-shapes message with a quoted list such
                // as 'A', 'B'. Exactly one uses the single message, and none gives an empty
                // tooltip.
                if (list.Count > 1)
                    return string.Format(Design.Properties.Resources.MissingStateToolTipMany, BuildShapesList(list), trigger.StateName);
                return list.Count == 1 ? string.Format(Design.Properties.Resources.MissingStateToolTipSingle, list[0], trigger.StateName) : string.Empty;
            }
        }

        public StateChangeFlagBlock( ITrigger trigger)
        {
            this.trigger = trigger;
        }

        private IEnumerable<IShape> GetShapes()
        {
            return trigger.StatesObjectsGuids.Select(guid => this.trigger.FindShape(guid)).Where(shape => shape != null);
        }

        private static string BuildShapesList(IEnumerable<string> shapeNames)
        {
            // Wraps each name in single quotes and joins them with a comma and a space.
            return string.Join(", ", shapeNames.Select(name => $"'{name}'"));
        }
    }
}
