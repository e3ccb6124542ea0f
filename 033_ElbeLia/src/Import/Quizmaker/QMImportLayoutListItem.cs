/*
 * Pairs a layout with a master slide; both are fixed at construction, as used in the import's
 * layouts lists.
 */
using Zaldaren.Design;

namespace ElbeLia.Import.Quizmaker;

public sealed class QMImportLayoutListItem
{
    public QMImportLayoutListItem(ILayout layout, IMasterSlide master)
    {
        Layout = layout;
        Master = master;
    }

    public ILayout Layout { get; private set; }

    public IMasterSlide Master { get; private set; }
}
