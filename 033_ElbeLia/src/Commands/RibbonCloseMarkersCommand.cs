/*
 * Toggle command that mirrors the formatter context's MarkerCloseOthers flag. OnUpdate reads the
 * flag into Checked, and a check change writes Checked back to the flag inside an undo group. It
 * is enabled only when there is a project, a current slide and a stage.
 */
using System;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Controls;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Design;
using Microsoft.VisualStudio.Threading;
using ElbeLia.Shapes;
using Zaldaren.Enums;
using Zaldaren.Drawing;
using Zaldaren.Windows;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
    public sealed class RibbonCloseMarkersCommand : BaseCommand
    {
        internal RibbonCloseMarkersCommand()
        {
            Enabled = true;
            Visible = true;
            Checked = false;
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged;
            QuickAccessKey = "C";
        }

        public override string Text => Resources.CloseOpenMarkers;
        public override string ToolTipTitle => Resources.CloseOpenMarkersToolTip;

        /// <summary>
        /// Execution does nothing here; toggling works through OnCheckChanged instead.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            // The group is named with the close-markers label, and its Update callback re-syncs
            // Checked with the flag once the change is recorded.
            using (var s = UndoManager.BeginUndoGrouping(Resources.CloseMarkers, () => Update()))
            {
                exFormatterContext.MarkerCloseOthers = Checked;
            }
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && Stage != null;
            Visible = true;                    

            // Example: with no stage, Enabled is false, so Checked shows false whatever the flag
            // holds.
            Checked = Enabled && exFormatterContext.MarkerCloseOthers;
        }
    }
}
