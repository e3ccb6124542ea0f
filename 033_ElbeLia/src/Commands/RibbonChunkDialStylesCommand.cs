/*
 * Abstract base for the dial style ribbon commands. Each subclass supplies a target QuickStyleType
 * and a lookup that maps a dial style to a QuickStyleType. OnUpdate groups the selected dials by
 * that lookup and shows the command only when they all fall into one group whose key equals the
 * subclass's target type. Execution selects the dial pointer in the formatter context and then
 * runs the base shape-style execute.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls.Dials;
using Zaldaren.Undo;

namespace ElbeLia.Commands
{
    public abstract class RibbonChunkDialStylesCommand : RibbonChunkShapeStylesCommandBase
    {
        internal RibbonChunkDialStylesCommand()
        {
            // These events make the command recheck the selection whenever the scene or history
            // changes.
            Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
            Image = StockResources.GetSharedImage(StockImages.DialStyles32);
        }

        /// <summary>
        /// This is a default label; each subclass shown overrides it with its own text.
        /// </summary>
        public override string Text => Resources.PointerStyles;
        protected abstract QuickStyleType QuickStyleType { get; }

        protected abstract QuickStyleType QuickStyleTypeGroupingLookup(DialStyle dialStyle);

        protected override void OnUpdate()
        {
            base.OnUpdate();

            var selectedShapes = exFormatterContext.SelectedDialShapes;
            // With no dial selected, or a null selection, the command is hidden and disabled
            // before any grouping is tried.
            if (selectedShapes == null || !selectedShapes.Any())
            {
                Visible = false;
                Enabled = false;
                return;
            }
            
            // If theres more than one QuickStyleType (Pin/Pointer/Needle) skip this command
            var dialGroup = selectedShapes
                .GroupBy(dial => QuickStyleTypeGroupingLookup(dial.Style), dial => dial)
                .ToList();
            
            // Example: three dials whose styles map to A, A and B form two groups, so the command
            // is hidden and disabled.
            if (dialGroup.Count > 1)
            {
                Visible = false;
                Enabled = false;                
                return;
            }

            // Single cannot throw here, because the list is non-empty and has at most one group.
            // Enabled keeps the value that base.OnUpdate gave it.
            var dialQuickStyle = dialGroup.Single().Key;
            // Only show this command if the dial QuickStyleType matches the current commands QuickStyleType.
            Visible = dialQuickStyle == QuickStyleType;
        }

        protected override void OnExecute(params object[] values)
        {
            // The pointer is selected before base.OnExecute, so the base runs with that selection
            // already in the shared formatter context.
            exFormatterContext.SelectDialPointer();            
            base.OnExecute(values);
        }
    }
}
