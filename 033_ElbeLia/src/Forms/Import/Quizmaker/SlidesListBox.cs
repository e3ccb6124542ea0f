using System.Drawing;
using System.Windows.Forms;
using Zaldaren.QuizmakerImport.Model;
using Zaldaren.Resources;
namespace ElbeLia.Forms.Import.Quizmaker;

public sealed class SlidesListBox : ListBox
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SlidesListBox"/> class.
    /// </summary>
    public SlidesListBox()
    {
        // With fixed owner draw, every row uses ItemHeight and all painting goes through
        // OnDrawItem.
        DrawMode = DrawMode.OwnerDrawFixed;
        // A 50 px row fits the 40x40 thumbnail drawn at (5,5), leaving a 5 px margin above and
        // below.
        this.ItemHeight = 50;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.ListBox.DrawItem" /> event.
    /// </summary>
    /// <param name="e">The <see cref="DrawItemEventArgs" /> instance containing the event data.</param>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        // An index of -1 arrives when there is no item to paint. Nothing is drawn then or at
        // design time.
        if (!Zaldaren.Configuration.IDE.DesignMode && e.Index > -1)
        {
            // Only SlidesListBoxItem entries can be drawn; any other item type leaves item null
            // here.
            SlidesListBoxItem item = Items[e.Index] as SlidesListBoxItem;
            // The text area starts at x=50, which is 5 px past the thumbnail's right edge at
            // 5+40=45.
            Zaldaren.Drawing.Painter.DrawComboBoxItem(e.Graphics, item.Name, Font, e.Bounds, item.Image, e.State, new Rectangle(5, 5, 40, 40), new Rectangle(50, 0, e.Bounds.Width, e.Bounds.Height));
        }
    }
}

public sealed class SlidesListBoxItem
{
    /// <summary>
    /// The image.
    /// </summary>
    public Image Image;

    /// <summary>
    /// The name.
    /// </summary>
    public string Name;


    /// <summary>
    /// Initializes a new instance of the <see cref="SlidesListBoxItem"/> class.
    /// </summary>
    /// <param name="question">The question.</param>
    public SlidesListBoxItem(Question question)
    {
        Image = question.Thumbnail;
        // Title is read through SlideBase, so each question passed in must derive from it.
        this.Name = ((SlideBase)question).Title;
    }
}
