using System.IO;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Quizmaker;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Resources = ElbeLia.Properties.Resources;
using ToolImporter = Zaldaren.QuizmakerImport.QuizmakerImporter;
using ToolImportResult = Zaldaren.QuizmakerImport.QuizmakerImportResult;

namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// Imports the questions of a quiz project into the story: the quiz file lists its question
/// groups for the selection, and the content creator of the program's quiz import rules pastes
/// the chosen questions. A quiz of the old format (no package) is first converted by the old
/// quiz tool into a file of the current format.
/// </summary>
public sealed class QuizmakerImporter : IImportProvider, IImportErrorProcessor
{
    /// <summary>
    /// The file the questions are read from: the chosen file, or its converted copy.
    /// </summary>
    private string quizFile;

    public event ContinuationEventHandler ContinuationError;

    InProductContentId IImportProvider.InProductContentId => InProductContentId.STORYLINE;

    /// <summary>
    /// Neither reading nor pasting the questions can be stopped midway.
    /// </summary>
    public bool SupportsCancel(ImportOperation operation) => false;

    public IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
    {
        progress.SetProgressType(ProgressType.BusyMessage);
        progress.SetStatusMessage(Resources.ReadingQuizmakerProject);

        var result = OpenQuiz(filename, out this.quizFile);
        if (result != QuizmakerImportResult.Success)
        {
            return ImportViewData.Failure(result);
        }

        return new QMImportViewData(this.quizFile);
    }

    /// <summary>
    /// Finds the file of the current format to read: an old quiz is converted into a temp file.
    /// </summary>
    private static QuizmakerImportResult OpenQuiz(string filename, out string readableFile)
    {
        readableFile = filename;
        using (var package = StoryFile.OpenPackage(filename))
        {
            if (package == null)
            {
                readableFile = Path.Combine(PathHelper.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(filename));
                if (ToolImporter.Upgrade09To13(filename, readableFile) != ToolImportResult.Success || !File.Exists(readableFile))
                {
                    return QuizmakerImportResult.Failure;
                }
            }
        }

        using (var file = new QuizFile())
        {
            if (file.IsFutureVersion(readableFile, out bool canOpenDirectly))
            {
                return QuizmakerImportResult.FutureVersion;
            }

            return canOpenDirectly ? QuizmakerImportResult.Success : QuizmakerImportResult.Failure;
        }
    }

    public void PrepareForImport(ImportContext context)
    {
    }

    /// <summary>
    /// A new story takes the size of the quiz.
    /// </summary>
    public object Import(ImportArgs args, IProgress progress)
    {
        progress.SetProgressType(ProgressType.BusyMessage);
        progress.SetStatusMessage(Resources.CreatingSlides);

        var contentCreator = QuizImport.QuizImportRules.CreateStorylineContentCreator();
        contentCreator.CreateStorylineContent(this.quizFile ?? args.Filename, args.Context.ImportedScene, args.SlideInfo, args.Context.IsNewStory);
        return null;
    }

    public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
    {
        return new ImportErrorDescription();
    }

    public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
    {
        var description = new ImportErrorDescription();
        switch (errorState as QuizmakerImportResult?)
        {
            case QuizmakerImportResult.Failure:
                description.Title = Resources.QuizmakerImportFailedTitle;
                description.ErrorMessage = Resources.QuizmakerImportFailedDescription;
                break;
            case QuizmakerImportResult.FutureVersion:
                description.Title = Resources.FailedToOpenQuizTitle;
                description.ErrorMessage = Resources.FailedToOpenQuizFutureVersionMessage;
                description.HelpUrl = InProductContentId.InstructionalDesignVersions;
                break;
        }

        return description;
    }

    public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
    {
        return new ImportErrorDescription();
    }
}
