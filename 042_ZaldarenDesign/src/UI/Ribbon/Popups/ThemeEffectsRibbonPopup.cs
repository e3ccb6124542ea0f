#region Imports

using System.Windows.Forms;

using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items.Containers;

#endregion

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Provides the <see cref="ThemeEffectsRibbonPopup"/> class.
/// </summary>
public sealed class ThemeEffectsRibbonPopup : RibbonPopup
{
    #region Methods

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery();
        Items.Add(this.gallery);

        base.ResizableGallery = this.gallery;
        base.ResizeType = Zaldaren.Ribbon.PopupResizeType.Gallery;
    }

    /// <summary>
    /// Occurs before this popup is poped up.
    /// </summary>
    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);

        // The gallery is rebuilt every time the popup opens; it is only cleared, so the popup
        // always shows an empty gallery.
        this.PopulateGallery();
    }

    /// <summary>
    /// Populate the gallery.
    /// </summary>
    public void PopulateGallery()
    {
        // clear the gallery
        this.gallery.Items.Clear();
    }

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of a <see cref="ThemeEffectsRibbonPopup"/>
    /// class.
    /// </summary>
    public ThemeEffectsRibbonPopup()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Releases resources used by this
    /// <see cref="ThemeEffectsRibbonPopup"/> class.
    /// </summary>
    /// <param name="disposing">
    /// <c>True</c> if explicitly disposing; <c>false</c> if being finalized.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Base disposal runs first; when called from the finalizer the gallery is left alone
        // because it may already have been finalized.
        if (!disposing)
            return;

        if (this.gallery != null)
        {
            this.gallery.Dispose();
            // Nulling the field makes a second Dispose call skip the gallery, and Gallery then
            // returns null.
            this.gallery = null;
        }
    }

    #endregion

    #region Private Fields

    private RibbonPopupGallery gallery;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the gallery.
    /// </summary>
    public RibbonPopupGallery Gallery => this.gallery;

    #endregion
}
