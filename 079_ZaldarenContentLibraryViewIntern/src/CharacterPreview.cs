/*
 * Character preview pane that adds a bottom-docked panel holding a tab strip built from the
 * preview model's configuration tabs. The model must implement the Characters IPreview interface,
 * or the cast in InitializeComponent throws.
 */
using System.Windows.Forms;
using TabControl = Zaldaren.ContentLibrary.View.Characters.TabControl;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class CharacterPreview : Preview<ICharacterMeta>
    {
        private readonly ITabFocusManager tabFocusManager;
        private System.ComponentModel.IContainer components;
        private BufferedPanel panelCharacterPerspectiveSelection;
        private TabControl characterPreviewSelection;

        public CharacterPreview(Zaldaren.ContentLibrary.ViewModel.IPreview preview, ISelection selection, IMetroColorTable colorTable, ITabFocusManager tabFocusManager)
            : base(preview, selection, colorTable)
        {
            // Assigned before InitializeComponent, which hands this field to the TabControl; in
            // the reverse order the tab strip would get null.
            this.tabFocusManager = tabFocusManager;

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelCharacterPerspectiveSelection = new BufferedPanel();
            this.characterPreviewSelection = new TabControl(((Zaldaren.ContentLibrary.ViewModel.Characters.IPreview)this.PreviewModel).ConfigurationTabs, this.tabFocusManager);
            this.panelCharacterPerspectiveSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCharacterPerspectiveSelection
            // 
            this.panelCharacterPerspectiveSelection.Controls.Add((System.Windows.Forms.Control) this.characterPreviewSelection);
            this.panelCharacterPerspectiveSelection.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCharacterPerspectiveSelection.Location = new System.Drawing.Point(0, 414);
            this.panelCharacterPerspectiveSelection.Name = "panelCharacterPerspectiveSelection";
            this.panelCharacterPerspectiveSelection.Size = new System.Drawing.Size(356, 40);
            this.panelCharacterPerspectiveSelection.TabIndex = 0;
            // 
            // characterPreviewSelection
            // 
            this.characterPreviewSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.characterPreviewSelection.Location = new System.Drawing.Point(0, 0);
            this.characterPreviewSelection.Name = "characterPreviewSelection";
            this.characterPreviewSelection.Size = new System.Drawing.Size(356, 100);
            this.characterPreviewSelection.TabIndex = 0;
            // 
            // CharacterPreview
            // 
            this.Controls.Add((System.Windows.Forms.Control) this.panelCharacterPerspectiveSelection);
            this.Controls.SetChildIndex((System.Windows.Forms.Control) this.panelCharacterPerspectiveSelection, BottomPanelIndex);
            this.Name = "CharacterPreview";
            this.Size = new System.Drawing.Size(356, 592);
            this.panelCharacterPerspectiveSelection.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
