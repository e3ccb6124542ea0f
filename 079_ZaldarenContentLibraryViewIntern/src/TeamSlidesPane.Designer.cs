using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed partial class TeamSlidesPane
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelTables;
    private System.Windows.Forms.PictureBox dragCursorImage;
    private Panel panelSlides;
    private TeamSlidesTable tableTeamSlides;
    private System.Windows.Forms.Panel panelPreview;
    private TeamSlidesItemPreview teamSlidesItemPreview;
    private TeamFolders folders;
    private System.Windows.Forms.Panel panelTop;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelDisplayMode;
    private DisplayModeComboBox comboBoxDisplayMode;
    private System.Windows.Forms.Panel panelDisplayMode;
    private SortingLabel labelSorting;
    private SortingComboBox comboBoxSorting;
    private System.Windows.Forms.Panel panelSorting;
    private SearchTextBox textBoxSearch;
    private System.Windows.Forms.Panel panelSearch;
    private ContextLabel labelContext;
    private ZoomSlider sliderZoom;
    private Panel panelBottom;
    private TeamSlidesNewFolderButton buttonAddFolder;
}
