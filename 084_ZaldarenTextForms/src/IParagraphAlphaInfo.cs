namespace Zaldaren.Text.Forms
{
    /// <summary>
    /// A text base format whose paragraphs carry their own alpha; the pane's color factory asks it
    /// per paragraph.
    /// </summary>
    public interface IParagraphAlphaInfo
    {
        float GetAlphaPercentForParagraphIndex(int index);
    }
}
