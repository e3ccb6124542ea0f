/*
 * Opens the paste special dialog for shapes on the clipboard and pastes them with the chosen
 * options. Before showing the dialog, it scans the copied shapes to tell the dialog whether start
 * times, animations or triggers are present. The paste goes straight through the project into the
 * current slide. As in PasteCommand, the new shapes are then found by comparing the slide's shapes
 * before and after, and they are regrouped under the previous selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Clipboard;
using Zaldaren.Design.UI.PasteSpecial;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class PasteSpecialCommand: BaseCommand
    {
        public override string Text => Resources.PasteSpecialCommandText;

        public override string ToolTipTitle => Resources.PasteSpecialCommandToolTip;

        public PasteSpecialCommand()
        {
            // The shortcut is Ctrl+Alt+V, built by combining key flags.
            Shortcut = (Shortcut)(Keys.Control | Keys.Alt | Keys.V);
        }

        protected override void OnExecute(params object[] values)
        {
            // Reads the data object directly even when the coordinator feature is on. No shape
            // data ends the command before the dialog opens.
            var dataObject = ClipboardEx.GetDataObject();
            using var shapeClipboardData = dataObject?.GetShapeClipboardData();
            if (shapeClipboardData == null)
            {
                return;
            }

            GetClipboardDataProperties(shapeClipboardData, out var hasStartTimes, out var hasAnimations, out var hasTriggers);
            var pasteOptions = new ShapePasteSpecialOptions();
            // Cancelling the dialog leaves the slide untouched.
            if (!PasteSpecialDialog.ShowPasteSpecialDialog(MainForm, pasteOptions, hasStartTimes, hasAnimations, hasTriggers))
            {
                return;
            }

            var slide = ProjectProvider.CurrentSlideBase;
            var parent = slide?.HighestSelectedShape;
            var currentShapes = slide?.Shapes.ToList() ?? new List<IShape>();

            // The paste and the regrouping of the new shapes are one undo step.
            using var undo = UndoManager.BeginUndoGrouping(Resources.PasteCommandTransactionName);

            // Pastes directly through the project without alt-text requests.
            Project.PasteTo(ProjectProvider.CurrentSlideBase, PasteFormatting.KeepOriginalFormatting, pasteOptions);

            var newShapes = slide?.Shapes.Where(shape => !currentShapes.Contains(shape)).ToList();
            if (newShapes != null && newShapes.Any())
            {
                slide.AddShapesToGroup(newShapes, parent);
            }
        }
        
        private void GetClipboardDataProperties(IShapeClipboardData shapeClipboardData, out bool hasStartTimes, out bool hasAnimations, out bool hasTriggers)
        {
            // Each flag becomes true once any copied shape qualifies. An empty shape list leaves
            // all three false.
            hasStartTimes = false;
            hasAnimations = false;
            hasTriggers = false;
            foreach (var copiedShape in shapeClipboardData.Shapes)
            {
                // A shape without a time layer context counts as having a start time, the same as
                // one whose AlwaysShow is false.
                if (copiedShape.TimeLayerContext?.AlwaysShow != true)
                {
                    hasStartTimes = true;
                }

                if (copiedShape is IMotionPath || 
                    copiedShape.HasEntranceAnimation || 
                    copiedShape.HasExitAnimation || 
                    copiedShape.Animations.EmphasisAnimations.Any())
                {
                    hasAnimations = true;
                }

                if (copiedShape.HasTriggers)
                {
                    hasTriggers = true;
                }
            }

        }

        protected override void OnUpdate()
        {
            if (Features.ClipboardCoordinator.IsAvailable())
            {
                // With the coordinator on, the command is enabled whenever the snapshot holds
                // shapes, whether or not the snapshot is current.
                Enabled = PasteCommand.Coordinator.CurrentSnapshot.Contains(ClipboardPayloadKind.Shapes);
                return;
            }

            var dataObject = ClipboardEx.GetDataObject();
            Enabled = dataObject != null && dataObject.ContainsShapes();
        }
    }
}
