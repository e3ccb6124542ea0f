namespace Zaldaren.Design.UI;

/// <summary>
/// The main form's views under the names the commands compare BaseCommand.View with. The views that
/// Views holds keep its values, the question bank and form views the program's own (058's exView:
/// QuestionBanks, FormView); the others have values of their own that no view in Views uses.
/// </summary>
public static class ViewType
{
    public const int StartPage = Views.Start;
    public const int Project = Views.Project;
    public const int Preview = Views.Preview;
    public const int CloseableTab = Views.Slide;
    public const int MasterLayout = Views.Master;
    public const int Welcome = Views.QuickTab;
    public const int ThreeSixtyDegreeMedia = Views.ThreeSixtyDegreeMediaEditor;
    public const int Alternate = 15;
    public const int NotesView = 16;
    public const int Accessibility = 17;
    /// <summary>The project tab while the project panel is hidden.</summary>
    public const int Form = 18;
    public const int QuestionBanks = 21;
    /// <summary>The slide view in its form mode.</summary>
    public const int KnowledgeStackMetadata = 22;

    // Other names the commands give the views that Views holds: the story (scenes) view, the slide
    // (design) view, the slide master (layout editing) view and the start page.
    public const int Scenes = Views.Project;
    public const int Scene = Views.Project;
    public const int Design = Views.Slide;
    public const int Slide = Views.Slide;
    public const int LayoutEdit = Views.Master;
    public const int SlideMaster = Views.Master;
    public const int Start = Views.Start;
    // The story view's own layouts: the whole story (also laid out vertically), and the one scene
    // it shows beside the slide view (in a row or in a column).
    public const int Story = Views.Project;
    public const int StoryBoardVertical = Views.Project;
    public const int StoryBoardSingleScene = Views.Slide;
    public const int StoryBoardSingleSceneVertical = Views.Slide;

    // Views another version's commands test for that this window never shows (its outline, touch,
    // asset, player, audio, quiz, resource, print, theme outline, notes master and source views, the frame and skin designers,
    // the image and in-context previews ...): values of their own that no view uses, so a test
    // for one of them reads false.
    public const int Touch = 30;
    public const int Assets = 31;
    public const int Players = 32;
    public const int Background = 33;
    public const int Panels = 34;
    public const int Results = 35;
    public const int Outline = 36;
    public const int Campfire = 37;
    public const int Navigation = 38;
    public const int PreviewContext = 39;
    public const int SlidePreview = 40;
    public const int SourceView = 41;
    public const int DesignFrame = 42;
    public const int PreviewImage = 43;
    public const int ScreenSkinDesigner = 44;
    public const int Print = 45;
    public const int Themes = 46;
    public const int Audio = 47;
    public const int Quiz = 48;
    public const int Resources = 49;
    public const int StyleEditor = 50;
    public const int Thumbnails = 51;
    public const int TimelineOnly = 52;
    public const int ThemeOutlineView = 53;
    public const int NotesMaster = 54;
    public const int StoryBoard = Views.Project;
    public const int QuestionBank = QuestionBanks;

    // 033's commands: the home view is the start page; the replace, resource, resource gallery
    // and menu views are another version's, which this window never shows.
    public const int Home = Views.Start;
    // The story view showing its slides in a grid.
    public const int GridView = Views.Project;
    public const int Replace = 60;
    public const int Resource = 61;
    public const int ResourceGallery = 62;
    public const int Menu = 63;
    // The quiz and survey options view, the question break and task views and the standard toolbar
    // view of that version: never shown here either.
    public const int QuizAndSurveyOptions = 64;
    public const int QuestionBreak = 65;
    public const int Task = 66;
    public const int StandardToolbar = 67;
    // That version's Engage and Social import views and its formatter preview.
    public const int Engage = 68;
    public const int Social = 69;
    public const int FormatterPreview = 70;
    // The feedback view of that version's question slides.
    public const int Feedback = 71;
}
