/*
 * Opens the hyperlink of the single selected shape. OnExecute and OnUpdate both read
 * FormatterContext.Shapes and require exactly one shape. The target comes from the shape's trigger
 * whose Guid matches the hyperlink's TriggerGuid.
 */
using System.Collections.Generic;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class OpenHyperlinkCommand : BaseCommand
    {
        internal OpenHyperlinkCommand()
        {
            Image = null;
            Enabled = true;
        }

        public override string Text
        {
            get { return Properties.Resources.OpenHyperlinkCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
            if (shapes.Count == 1)
            {
                IHyperlink hyperlink = shapes[0].Hyperlink;
                // Nothing opens when no trigger matches, when the match is not an
                // IHyperLinkTrigger, or when its Open data is null or empty.
                if (shapes[0].Triggers.FindTriggerByGuid(hyperlink.TriggerGuid) is IHyperLinkTrigger trigger
                    && !string.IsNullOrEmpty(trigger.Data.Open))
                {
                    hyperlink.Open(trigger.Data.Open);
                }
            }
        }

        protected override void OnUpdate()
        {
            IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
            // Requires a project, slide editing, exactly one selected shape and an enabled
            // hyperlink; with two shapes selected the command is hidden and disabled.
            Visible = HasProject && EditingSlide && shapes.Count == 1 && shapes[0].Hyperlink.Enabled;
            Enabled = Visible;
        }
    }
}
