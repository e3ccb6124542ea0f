/*
 * Regroups shapes on the current slide. It is enabled only when the formatter's selection contains
 * a shape that can be regrouped.
 */
using System.Collections.Generic;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    public sealed class RegroupCommand : BaseCommand
    {
        internal RegroupCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.AlignBottom);
        }

        public override string Text => Properties.Resources.RegroupCommandText;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values) => ProjectProvider.CurrentSlideBase.Shapes.Regroup();

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = false;

            // An empty selection leaves the command disabled. The loop stops at the first shape
            // whose CanRegroup is true.
            IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
            if (shapes.Count > 0)
            {
                foreach (var shape in shapes)
                {
                    if (shape.CanRegroup)
                    {
                        Enabled = true;
                        return;
                    }
                }
            }
        }
    }
}
