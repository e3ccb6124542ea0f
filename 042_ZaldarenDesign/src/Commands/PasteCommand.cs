using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design.Clipboard;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    /// <summary>
    /// Default Ctrl+V command; subclasses reuse the static paste pipeline and change only the
    /// formatting mode or shortcut.
    /// </summary>
    [Command("Paste")]
    public class PasteCommand : BaseCommand
    {
        private static ClipboardCoordinator clipboardCoordinator;

        protected PasteCommand()
        {
            Shortcut = Shortcut.CtrlV;
            Image    = StockResources.GetSharedImage(StockImages.PasteIcon16);
        }

        public override string Text => Resources.PasteCommandText;

        public override string ToolTipTitle => Resources.PasteCommandToolTipTitle;

        /// <summary>
        /// Resolved from the container on first use and cached for the process, so every paste
        /// command shares one coordinator.
        /// </summary>
        internal static ClipboardCoordinator Coordinator => clipboardCoordinator ??= ContainerFactoryBase.Container.Resolve<ClipboardCoordinator>();

        protected virtual string TransactionName => Resources.PasteCommandTransactionName;

        /// <summary>
        /// Inspects copied shapes to adjust the formatting mode; when the clipboard holds no
        /// current shape data the requested mode is returned unchanged.
        /// </summary>
        private static PasteFormatting GetPasteFormatting(PasteFormatting pasteFormatting)
        {
            if (Features.ClipboardCoordinator.IsAvailable())
            {
                var snapshot = Coordinator.CurrentSnapshot;
                // A stale snapshot or one without shapes leaves the mode alone rather than reading
                // old data.
                if (!snapshot.IsCurrent || !snapshot.Contains(ClipboardPayloadKind.Shapes))
                {
                    return pasteFormatting;
                }

                if (!snapshot.TryGetClipboardData(ClipboardPayloadKind.Shapes, out string serializedShapeData))
                {
                    return pasteFormatting;
                }

                using var shapeClipboardData = new ShapeClipboardData(serializedShapeData);
                return GetPasteFormatting(pasteFormatting, shapeClipboardData);
            }

            var dataObject = ClipboardEx.GetDataObject();
            if (dataObject?.ContainsShapes() != true)
            {
                return pasteFormatting;
            }

            // The legacy path owns the shape data it reads and disposes it even when the
            // adjustment throws.
            var legacyShapeClipboardData = dataObject.GetShapeClipboardData();
            try
            {
                return legacyShapeClipboardData == null ? pasteFormatting : GetPasteFormatting(pasteFormatting, legacyShapeClipboardData);
            }
            finally
            {
                legacyShapeClipboardData?.Dispose();
            }
        }

        /// <summary>
        /// Shapes copied from a slide with a different master cannot keep their original text
        /// styles, so KeepOriginalFormatting becomes MatchDestinationFormatting; other modes pass
        /// through.
        /// </summary>
        private static PasteFormatting GetPasteFormatting(PasteFormatting pasteFormatting, IShapeClipboardData shapeClipboardData)
        {
            var wasPasteFormattingChanged = false;

            try
            {
                var copiedSlide = Project.FindSlideFromGuid(shapeClipboardData.SourceRootSlideGuid);
                // A source slide that no longer exists yields null, which also counts as a
                // different master.
                if (copiedSlide?.MasterSlide != ProjectProvider.CurrentSlide.MasterSlide)
                {
                    wasPasteFormattingChanged = true;
                    return pasteFormatting == PasteFormatting.KeepOriginalFormatting ? PasteFormatting.MatchDestinationFormatting : pasteFormatting;
                }
            }
            finally
            {
                // Tracked in finally so usage is recorded on every path, including the early
                // return. The style count subtracts one, so a clipboard with no style list reports
                // zero.
                Zaldaren.Instances.Analytics.Track("text-styles-shape-pasted", new Dictionary<string, object>
                {
                    { "text-styles-mixed-masters", wasPasteFormattingChanged },
                    { "text-styles-paste-formatting", pasteFormatting.ToString() },
                    { "text-styles-style-count", (shapeClipboardData.TextStyles?.Count() ?? 1) - 1 }
                });
            }

            return pasteFormatting;
        }

        public override bool GetEnabled(object context)
        {
            // Shortcut presses are checked against the clipboard binding and focus separately from
            // ribbon enablement.
            if (context is CommandShortcutListener)
            {
                return this.CheckClipboardForShortcutProcessing(UI.Ribbon.FormatterContext.ClipboardBinding);
            }

            return base.GetEnabled(context);
        }

        private bool CheckClipboardForShortcutProcessing(IClipboard currentClipboardBinding)
        {
            if (!CanPaste(currentClipboardBinding))
            {
                return false;
            }

            // When the project itself is the paste target, Ctrl+V is only handled while the main
            // window has focus.
            return currentClipboardBinding is not IProject || MainForm.ContainsFocus;
        }

        private static bool CanPaste(IClipboard clip)
        {
            if (clip is null)
            {
                return false;
            }

            return !Features.ClipboardCoordinator.IsAvailable()
                ? clip.CanPaste
                : Coordinator.CanPaste(clip);
        }

        public override bool Call(object context, params object[] values)
        {
            // With focus in a text box, returning false leaves Ctrl+V to the text box instead of
            // pasting shapes.
            if (UI.Ribbon.FormatterContext.ClipboardBinding is IProject)
            {
                if (Form.ActiveForm?.ActiveControl is TextBoxBase)
                {
                    return false;
                }
            }

            return base.Call(context, values);
        }

        protected override void OnExecute(params object[] values)
        {
            try
            {
                Paste(this.TransactionName);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Eat this error as this just means the clipboard is in use, so just wait and try again.
            }
        }

        private static bool IsClipProject(IClipboard clip)
        {
            return ReferenceEquals(clip, ProjectProvider.Current);
        }

        /// <summary>
        /// The formatting mode is adjusted before either path runs, so both paths see the same
        /// mode.
        /// </summary>
        internal static void Paste(string actionName, PasteFormatting pasteFormatting = PasteFormatting.KeepOriginalFormatting)
        {
            pasteFormatting = GetPasteFormatting(pasteFormatting);

            if (Features.ClipboardCoordinator.IsAvailable())
            {
                PasteWithCoordinator(actionName, pasteFormatting);
                return;
            }

            PasteLegacy(actionName, pasteFormatting);
        }

        private static void PasteWithCoordinator(string actionName, PasteFormatting pasteFormatting)
        {
            var currentClipBinding = UI.Ribbon.FormatterContext.ClipboardBinding;
            if (currentClipBinding is not null)
            {
                // The coordinator receives Project.Paste as its fallback when it cannot handle the
                // binding itself.
                ExecutePaste(
                    actionName,
                    pasteFormatting,
                    currentClipBinding,
                    (currentClip, currentPasteFormatting) => Coordinator.Paste(
                        currentClip,
                        currentPasteFormatting,
                        fallbackPasteFormatting => Project.Paste(fallbackPasteFormatting)));
            }
        }

        private static void PasteLegacy(string actionName, PasteFormatting pasteFormatting)
        {
            var currentClipBinding = UI.Ribbon.FormatterContext.ClipboardBinding;
            if (currentClipBinding is not null)
            {
                ExecutePaste(
                    actionName,
                    pasteFormatting,
                    currentClipBinding,
                    (currentClip, currentPasteFormatting) =>
                    {
                        // If the bound clipboard target declines the paste, the project pastes
                        // instead.
                        if (!currentClip.Paste(currentPasteFormatting))
                        {
                            Project.Paste(currentPasteFormatting);
                        }
                    });
            }
        }

        private static void ExecutePaste(string actionName, PasteFormatting pasteFormatting, IClipboard clip, System.Action<IClipboard, PasteFormatting> paste)
        {
            // Shapes are captured before pasting so the new ones can be found afterwards by
            // difference.
            var slide = ProjectProvider.CurrentSlideBase;
            var parent = slide?.HighestSelectedShape;
            var currentShapes = slide?.Shapes.ToList() ?? new List<IShape>();

            // The whole paste is one undo step named after the command.
            using (UndoManager.BeginUndoGrouping(actionName))
            {
                paste(clip, pasteFormatting);
            }

            var newShapes = slide?.Shapes.Where(shape => !currentShapes.Contains(shape)).ToList();
            if (newShapes != null && newShapes.Any())
            {
                // New shapes join the group of the shape that was highest in the selection before
                // the paste.
                ProjectProvider.CurrentSlideBase.AddShapesToGroup(newShapes, parent);

                // Dispatch asset messages for the assets of the new shapes
                DispatchAiAltTextSuggestions(newShapes);
            }

            // Focus returns to the stage only for project-level pastes while a slide is being
            // edited.
            if (EditingSlide && Stage.CanFocus && IsClipProject(clip))
            {
                Stage.Focus();
            }

            if (View != 14 && SlideView != null && SlideView.Visible)
            {
                if (SlideView.ParentForm is MainFormBase mainForm)
                {
                    mainForm.UpdateEditingContext();
                }
            }
        }

        protected override void OnUpdate()
        {
            var clip = UI.Ribbon.FormatterContext.ClipboardBinding;
            if (clip is IProject)
            {
                this.Visible = EditingSlide;
                this.Enabled = EditingSlide && CanPaste(clip);
            }
            else
            {
                this.Visible = true;
                this.Enabled = CanPaste(clip);
            }

            // For shortcut listeners this overrides the enablement set above with the focus-aware
            // check.
            if (this.Context is CommandShortcutListener)
            {
                this.Enabled = this.CheckClipboardForShortcutProcessing(UI.Ribbon.FormatterContext.ClipboardBinding);
            }
        }

        private static void DispatchAiAltTextSuggestions(List<IShape> newShapes)
        {
            // 360-degree images report their panorama asset; duplicate and null assets are removed
            // so each asset is requested once.
            var assets = newShapes.Select(shape => shape is IThreeSixtyDegreeImageShape panoramaShape ? panoramaShape.PanoramaAsset : shape?.Asset)
                               .Where(asset => asset != null)
                               .Distinct()
                               .ToList();

            if (assets.Count == 0)
            {
                return;
            }

            Messages.Dispatch(new AssetMessages.AssetsRequiringAltTextAdded(assets, nameof(PasteCommand), true));
        }
    }
}
