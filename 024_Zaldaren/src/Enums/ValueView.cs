using Zaldaren.Design.UI;

namespace Zaldaren.Enums;

/// <summary>
/// The names another version gives the views that its side panel and view commands compare
/// <c>View</c> with, on this version's <see cref="ViewType"/>: the slide (normal) view, the master
/// layout, the form view of a question slide and the preview. This version has no export or state
/// view: those two names take values that no view reports.
/// </summary>
public static class ValueView
{
    public const int NormalView = ViewType.CloseableTab;
    public const int EditSlideView = ViewType.CloseableTab;
    public const int EditMasterView = ViewType.MasterLayout;
    public const int QuestionView = ViewType.KnowledgeStackMetadata;
    public const int PreviewView = ViewType.Preview;
    public const int ExportView = -1;
    public const int StateView = -2;
}
