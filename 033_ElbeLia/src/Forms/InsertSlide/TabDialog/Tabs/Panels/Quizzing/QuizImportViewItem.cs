/*
 * Turns one slide layout into a picker item. The item gets the layout's title without its mnemonic
 * marker, a new Guid and the layout's image, and the layout itself goes in Tag so readers can cast
 * it back.
 */
using Zaldaren.Design;
using ElbeLia.Import.Common;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    public sealed class QuizImportViewItem : ImportViewItem
    {
        public QuizImportViewItem(InsertSlideLayout layout) : base(GetTitle(layout), System.Guid.NewGuid(), InsertSlideLayoutData.GetImage(layout))
        {
            Tag = layout;
        }

        private static string GetTitle(InsertSlideLayout layout)
        {
            return InsertSlideLayoutData.GetTitle(layout).StripMnemonic();
        }
    }
}
