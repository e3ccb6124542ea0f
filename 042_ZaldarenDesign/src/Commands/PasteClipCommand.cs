/*
 * Decides whether the PasteClip button is shown and enabled, based on what the clipboard holds.
 * When the ClipboardCoordinator feature is available, OnUpdate reads the coordinator's current
 * snapshot and maps it through TryGetVisibility. Otherwise it probes the Windows Forms data object
 * format by format in a parallel priority order. Shapes, text, slides and scenes hide the button,
 * while file drops, metafiles, bitmaps, hyperlinks and triggers show it. Only the update logic,
 * text and undo name are defined here; the rest comes from PasteCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Design.Clipboard;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.Commands
{
    public sealed class PasteClipCommand : PasteCommand
    {
        internal PasteClipCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Paste);
            QuickAccessKey = "P";
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.PasteClipCommandToolTipTitle; }
        }

        protected override string TransactionName
        {
            get { return Properties.Resources.PasteClipCommandTransactionName; }
        }

        /// <summary>
        /// Maps a <see cref="ClipboardSnapshot"/> to the command's visibility, in the same
        /// priority order as the data object checks in <see cref="OnUpdate"/>. Returns false
        /// when the snapshot holds no supported content; the caller then leaves the prior
        /// visibility untouched.
        /// </summary>
        internal static bool TryGetVisibility(ClipboardSnapshot snapshot, out bool isVisible)
        {
            // The first matching kind wins, so a clipboard holding both shapes and a bitmap stops
            // here and hides the command.
            if (snapshot.Contains(ClipboardPayloadKind.Shapes))
            {
                isVisible = false;
                return true;
            }
            if (snapshot.Contains(ClipboardPayloadKind.FileDrop))
            {
                isVisible = true;
                return true;
            }
            // Text is checked before images, so plain or rich text together with a bitmap still
            // hides the command.
            if (snapshot.Contains(ClipboardPayloadKind.Text) || snapshot.Contains(ClipboardPayloadKind.RichText))
            {
                isVisible = false;
                return true;
            }
            // EnhancedMetafile, Bitmap, Hyperlinks or trigger XML.
            if (snapshot.Contains(ClipboardPayloadKind.EnhancedMetafile)
                || snapshot.Contains(ClipboardPayloadKind.Bitmap)
                || snapshot.Contains(ClipboardPayloadKind.Hyperlinks)
                || snapshot.ContainsFormat(Design.Triggers.TriggerClipboardData.XmlDataFormat.Name))
            {
                isVisible = true;
                return true;
            }
            // Slides and scenes come last, so they hide the command only when no earlier kind is
            // present.
            if (snapshot.Contains(ClipboardPayloadKind.Slides) || snapshot.Contains(ClipboardPayloadKind.Scenes))
            {
                isVisible = false;
                return true;
            }
            // isVisible must be assigned for the out parameter, but with false returned the caller
            // ignores it.
            isVisible = false;
            return false;
        }

        protected override void OnUpdate()
        {
            if (FeatureExtensions.IsAvailable(Features.ClipboardCoordinator))
            {
                var snapshot = PasteCommand.Coordinator.CurrentSnapshot;

                // A snapshot that is not current shows the button but disables it, the same
                // outcome as a null data object in the path below.
                if (!snapshot.IsCurrent)
                {
                    Visible = true;
                    Enabled = false;
                    return;
                }

                if (TryGetVisibility(snapshot, out bool visibility))
                {
                    Visible = visibility;
                }
                // Enabled becomes true for every current snapshot, even one with no recognised
                // content whose Visible was left unchanged.
                Enabled = true;
                return;
            }

            System.Windows.Forms.IDataObject dataObj = ClipboardEx.GetDataObject();
            if (dataObj != null)
            {
                // Holds the format names the data object reports, and is used only for the
                // EnhancedMetafile check.
                System.Collections.Generic.List<string> formats = new(dataObj.GetFormats());
                // The first matching branch wins, in the same order as TryGetVisibility. If
                // nothing matches, Visible keeps its prior value, but Enabled is still set to true
                // below.
                if (DataObjectExtensions.ContainsShapes(dataObj))
                {
                    Visible = false;
                }
                else if (dataObj.GetDataPresent(DataFormats.FileDrop))
                {
                    // A file drop shows the command even when text formats are also present,
                    // because it is checked before them.
                    Visible = true;
                }
                else if (dataObj.GetDataPresent(DataFormats.UnicodeText) || dataObj.GetDataPresent(RichTextBoxEx.CF_RTFNOOBJS) || dataObj.GetDataPresent(DataFormats.Rtf) || dataObj.GetDataPresent(DataFormats.Text))
                {
                    Visible = false;
                }
                else if (formats.Contains(DataFormats.EnhancedMetafile))
                {
                    Visible = true;
                }
                else if (dataObj.GetDataPresent(DataFormats.Bitmap))
                {
                    Visible = true;
                }
                else if (DataObjectExtensions.ContainsHyperlinks(dataObj))
                {
                    Visible = true;
                }
                else if (DataObjectExtensions.ContainsTriggers(dataObj))
                {
                    Visible = true;
                }
                else if (DataObjectExtensions.ContainsSlides(dataObj))
                {
                    Visible = false;
                }
                else if (DataObjectExtensions.ContainsScenes(dataObj))
                {
                    Visible = false;
                }
                Enabled = true;
            }
            else
            {
                // No clipboard data.
                Visible = true;
                // With no data object at all, the button stays visible but disabled.
                Enabled = false;
            }
        }
    }
}
