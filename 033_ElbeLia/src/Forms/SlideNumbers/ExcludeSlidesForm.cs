/*
 * Shows a modal dialog listing the slides of every scene that passes the slide-number provider's
 * validity check, and stores the user's choices only when the dialog closes with OK. ShowForm sets
 * the order: the constructor loads the slides into the list box, the dialog is shown, and then
 * Save runs. An update message goes out only when the list box's Save returns true.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Drawing;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Forms.SlideNumbers;

public partial class ExcludeSlidesForm : BaseDialogForm
{
    private ExcludeSlidesListBox slideCountListbox;

    /// <inheritdoc />
    protected override InProductContentId? InProductContentId => (InProductContentId)99;

    /// <inheritdoc />
    protected override bool RemoveClientHorizontalPadding => true;

    public ExcludeSlidesForm()
    {
        InitializeComponent();

        // Scenes that fail IsValidScene are skipped, and the remaining slides are flattened into
        // one array in scene order.
        var allSceneSlides =
            StoryFile.CurrentFile.Story.GetAllScenes()
                     .Where(ElbeLia.SlideNumbers.SlideNumberProvider.IsValidScene)
                     .SelectMany((IScene scene) => scene.GetSlides())
                     .Cast<IStorylineSlideBase>()
                     .ToArray();
                
        this.slideCountListbox.SetData(allSceneSlides);
    }

    /// <inheritdoc />
    protected override Rectangle CaptionRectangle(Rectangle bounds)
    {
        return base.CaptionRectangle(bounds).TrimBottom(-3);
    }

    private void Save()
    {
        if (this.slideCountListbox.Save())
        {
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(ElbeLia.SlideNumbers.Messages.IncludeInSlideCountsUpdated.Instance);
        }
    }

    public static void ShowForm(IWin32Window parentWindow)
    {
        using var form = new ExcludeSlidesForm();
        // Any result other than OK discards the edits because Save is never called, and the using
        // declaration disposes the form either way.
        if (form.ShowDialog(parentWindow) == DialogResult.OK)
        {
            form.Save();
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The designer code never assigns components, so the null check guards its disposal.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
