/*
 * A ribbon that always uses the theme font, responds to mnemonics only while Alt is held, and
 * takes its chunk-area height from MetroTheme.RibbonHeight. It treats RootWidget.Items[0] as the
 * application menu and Items[1] as the title strip. Minimizing is allowed only while it hosts
 * child controls, and ShowTabs is applied to Minimized only then. BeginUpdate and EndUpdate nest
 * through a counter: while the counter is non-zero, any bounds change collapses the chunk area to
 * 0. The final EndUpdate resumes layout and calls SetBoundsCore to restore the themed height.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Windows.Forms.Metro;

#endregion

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;

    [ToolboxItem(false)]
    public sealed class CustomRibbon : Zaldaren.Ribbon.Controls.Ribbon
    {
        public bool ShowApplicationMenu
        {
            get
            {
                return this.RootWidget.Items[0].Visible;
            }
            set
            {
                this.RootWidget.Items[0].Visible = value;
            }
        }

        public StripLayout TitleBar
        {
            get
            {
                return this.RootWidget.Items[1] as StripLayout;
            }
        }

        /// <summary>
        /// The value is always stored, but it is applied to Minimized only while controls exist.
        /// </summary>
        public bool ShowTabs
        {
            get
            {
                return this.showtabs;
            }
            set
            {
                this.showtabs = value;
                if (this.Controls.Count > 0)
                    this.Minimized = !this.showtabs;
            }
        }

        /// <summary>
        /// Writes are ignored while the ribbon hosts no controls.
        /// </summary>
        public bool Minimized
        {
            get
            {
                return base.Minimized;
            }
            set
            {
                if (this.Controls.Count == 0)
                    return;
                base.Minimized = value;
            }
        }

        bool showtabs = true;

        protected override bool ProcessMnemonic(char charCode)
        {
            if ((Control.ModifierKeys & Keys.Alt) != Keys.Alt)
                return false;
            return base.ProcessMnemonic(charCode);
        }

        public CustomRibbon()
        {
            base.AllowMinimize = false;
            base.HelpText = Properties.Resources.RibbonHelpText;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            base.AllowMinimize = this.Controls.Count > 0;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            base.AllowMinimize = this.Controls.Count > 0;
        }

        int updatecount = 0;

        public void BeginUpdate()
        {
            updatecount++;
            if (updatecount == 1)
                this.SuspendLayout();
        }

        /// <summary>
        /// The counter is clamped so extra EndUpdate calls never drive it below zero.
        /// </summary>
        public void EndUpdate()
        {
            updatecount--;
            if (updatecount < 0)
                updatecount = 0;
            if (updatecount == 0)
            {
                this.ResumeLayout();
                SetBoundsCore(0, 0, 0, 0, BoundsSpecified.Height);
            }
        }

        /// <summary>
        /// If the chunk area differs from the target, only ChunkAreaSize is changed and the base
        /// call is skipped. The base bounds logic runs only when the size already matches.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            int height2 = MetroTheme.RibbonHeight;
            if (this.updatecount != 0)
                height2 = 0;
            if (this.ChunkAreaSize != height2)
                this.ChunkAreaSize = height2;
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                base.OnMouseUp(e);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads always return the theme default font, and assignments are discarded.
        /// </summary>
        public override Font Font
        {
            get
            {
                return (Font)MetroTheme.DefaultFont;
            }
            set
            {
                // don't allow assigning
            }
        }
    }
}
