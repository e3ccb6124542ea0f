/*
 * Character library window whose client area is filled by a CharacterPane built from the same view
 * model. InitializeComponent must run before Initialize so that the saved bounds override the
 * designer size and start position.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.Characters;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class CharacterBrowser : Browser<ICharacterBrowserModel>
{
    private IContainer components;
    private CharacterPane characterPane;

    public CharacterBrowser(ICharacterBrowserModel viewModel)
        : base(viewModel)
    {
        InitializeComponent();
        Initialize();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        characterPane = new CharacterPane(ViewModel);
        SuspendLayout();
        // 
        // characterPane
        // 
        characterPane.BackColor = ViewModel.ColorTable.WindowColor;
        characterPane.Dock = DockStyle.Fill;
        characterPane.Location = new Point(205, 0);
        characterPane.Name = "characterPane";
        characterPane.Size = new Size(649, 572);
        characterPane.TabIndex = 18;
        Controls.Add(characterPane);
        FormBorderStyle = FormBorderStyle.Sizable;
        KeyPreview = true;
        this.MinimumSize = new System.Drawing.Size(1200,768);
        Name = "CharacterBrowser";
        ShowInTaskbar = false;
        Size = new Size(1024, 768);
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}
