/*
 * Imports questions from a question file in two phases. FetchSlideSelectionInfo parses the file
 * into questions; when parsing fails, it asks ContinuationError subscribers whether to parse
 * again. Import then adds the included questions to the target scene inside one batch operation.
 * The error-processing methods turn an ImportQuestionsResults into a title and message, choosing
 * between a list of parse errors, a file read failure reason or a generic message.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using ElbeLia.Import.Common;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.QuestionFile.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Slides;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.QuestionFile
{
    public class QuestionFileImporter : IImportProvider, IImportErrorProcessor
    {
        public bool SupportsCancel(ImportOperation operation)
        {
            return true;
        }

        /// <summary>
        /// The file is parsed again each time a ContinuationError handler leaves Cancel false. The
        /// loop stops on success, when there is no subscriber, or when Cancel is set.
        /// </summary>
        public IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
        {
            progress.SetProgressType(ProgressType.ProgressBar);
            progress.SetStatusMessage(Resources.ReadingQuestionFile);

            ImportQuestionsResults result;
            ContinuationCancelEventArgs cancelEventArgs;

            do
            {
                // A new parser is created on every pass, so a retry reads the file again from the
                // start.
                var parser = new QuestionFileParser();
                result = parser.ReadAndParseQuestionsFromFile(filename);

                if (result.ImportSuccessful || ContinuationError == null)
                {
                    break;
                }

                //  We allow continuations if some of the questions were successfully parsed
                bool allowContinue = result.Questions.Any();

                //  Callback to the caller to give them a chance to ignore the errors                
                cancelEventArgs = new ContinuationCancelEventArgs(result, allowContinue);
                // Handlers can set Cancel. allowContinue is true only when at least one question
                // parsed.
                ContinuationError(this, cancelEventArgs);

            } while (!cancelEventArgs.Cancel);

            // Reached on success or after a stop, so the view data may hold only some questions,
            // or none.
            return new QuestionFileImportViewData(result.Questions);
        }

        public void PrepareForImport(ImportContext context)
        {
        }

        /// <summary>
        /// The return value is always null; all results are written into the scene.
        /// </summary>
        public object Import(ImportArgs importInfo, IProgress progress)
        {
            progress.SetProgressType(ProgressType.BusyMessage);
            progress.SetStatusMessage(Resources.CreatingSlides);

            // For a new story, the story title becomes the file name without its extension.
            if (importInfo.Context.IsNewStory)
            {
                SetupForNewStoryProject(importInfo);
            }

            // SlideInfo must implement IImportQuestionFileViewData, otherwise the cast throws.
            AddQuestionsToScene(progress ,(IImportQuestionFileViewData)importInfo.SlideInfo ,importInfo.Context.ImportedScene);
            return null;
        }

        private void AddQuestionsToScene(IProgress progress, IImportQuestionFileViewData questionViewData, IScene targetScene)
        {
            // Only questions marked Include are added. Their count is the denominator for
            // progress.
            var questionsToAdd = questionViewData.Questions.Where(q => q.Include).ToList();
            var questionImportCount = 0;
            var maxCount = questionsToAdd.Count;

            // All slide additions share one batch operation. The using block disposes it on normal
            // completion and on the early return for cancel.
            using (new BatchOperation("Import Questions", targetScene.Project, true))
            {
                int currentPos = 0;
                IStorylineSlideBase lastSlide = null;

                var slides = targetScene.Slides.AsReadOnly();

                // Walks backwards from the last slide and stops at the first slide without
                // FirstSlideInGroup. For slides [A (no flag), B (flag), C (flag)], the loop stops
                // at A with currentPos 0. If every slide has the flag, currentPos ends at -1 and
                // lastSlide is slides[0]. With no slides, currentPos is -1 and lastSlide stays
                // null.
                for (currentPos = slides.Count - 1; currentPos > -1; currentPos--)
                {
                    lastSlide = (IStorylineSlideBase)slides[currentPos];

                    if (lastSlide.LinkType.HasFlag(GridListItemLinkType.FirstSlideInGroup) == false)
                    {
                        break;
                    }
                }

                // Moves to the position after the stopping slide. In the examples above this gives
                // 1, then 0 when every slide is flagged, and 0 when there are no slides.
                currentPos++; // last slide we know we shouldn't proccess.

                // This is true only when the scene has slides and every one of them has
                // FirstSlideInGroup. In that case lastSlide is slides[0].
                if (currentPos < 1 && lastSlide != null)
                {
                    if (lastSlide.LinkType.HasFlag(GridListItemLinkType.ShowChildren))
                    {
                        // if the last group's first slide, doesn't have children, don't make the group expaned
                        // as we will add slides and this new group will get expanded with a slide or 2 in it
                        lastSlide.LinkType &= ~GridListItemLinkType.ShowChildren;
                    }
                }


                // Questions are inserted at consecutive positions starting at currentPos, so they
                // keep the order they were selected in.
                foreach (var question in questionsToAdd)
                {
                    // On cancel, questions that were already added stay in the scene.
                    if (progress.Cancelled)
                    {
                        return;
                    }

                    // With 3 questions, progress reports 33, 66, then 100. The float division is
                    // truncated by the int cast.
                    var percentComplete = (int) ((++questionImportCount/(float) maxCount)*100);
                    progress.UpdateProgress(percentComplete);
                    question.AddToQuestionGroup(targetScene, currentPos);
                    currentPos++;
                }
            }
        }

        private void SetupForNewStoryProject(ImportArgs importInfo)
        {
            // Returns without changes when the created scene's project is not a Story.
            if (!(((IClipboardProjectDataProvider)importInfo.Context.PrimaryCreatedScene).Project is ElbeLia.Story storyline))
            {
                return;
            }

            storyline.Title = Path.GetFileNameWithoutExtension(importInfo.Filename);
        }

        public event ContinuationEventHandler ContinuationError;

        public InProductContentId InProductContentId
        {
            get { return InProductContentId.StorylineQuestionImport; }
        }


        /// <summary>
        /// ProcessErrorResult writes a message first. For parse errors that allow continuing, the
        /// message is then rebuilt with the extra line inviting the user to continue. An errorState
        /// of any type other than ImportQuestionsResults makes the cast throw.
        /// </summary>
        public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
        {
            var description = new ImportErrorDescription();
            var result = (ImportQuestionsResults) errorState;
            ProcessErrorResult(result, description);
            if (allowContinue && result != null && result.ImportStatus == ImportQuestionsResults.Status.OneOrMoreParsingErrors && result.ImportErrors.Any())
            {
                BuildParsingErrorMessage(result.ImportErrors, description, true);
            }
            return description;
        }

        public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
        {
            var description = new ImportErrorDescription();
            var result = (ImportQuestionsResults) errorState;
            ProcessErrorResult(result, description);
            return description;
        }

        /// <summary>
        /// Only a null errorState counts as success. Any other state gets the same generic failure
        /// text, whether or not the import was cancelled.
        /// </summary>
        public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
        {
            var description = new ImportErrorDescription();
            if (errorState == null)
            {
                return description;
            }

            description.ErrorMessage = Resources.FailedToImportQuestions;
            description.Title = Resources.ImportFailed;
            return description;
        }

        /// <summary>
        /// The checks run in order: parse errors with a non-empty list, then a file read failure,
        /// then the generic message. OneOrMoreParsingErrors with an empty error list therefore gets
        /// the generic message.
        /// </summary>
        private void ProcessErrorResult(ImportQuestionsResults result, ImportErrorDescription errorDescription)
        {
            if(result == null)
            {
                return;
            }

            if(result.ImportStatus == ImportQuestionsResults.Status.OneOrMoreParsingErrors && result.ImportErrors.Any())
            {
                BuildParsingErrorMessage(result.ImportErrors, errorDescription, false);
            }
            else if(result.ImportStatus == ImportQuestionsResults.Status.ErrorReadingFile)
            {
                GetFileReadFailureErrorDescription(errorDescription, result.FileReadFailure);                
            }
            else
            {
                GetUnknownErrorDescription(errorDescription);
            }
        }

        /// <summary>
        /// Lists at most 10 errors, each with its source line number. With 13 errors, 10 lines are
        /// followed by "and 3 more" using the plural format. With 11 errors the singular format is
        /// used. With exactly 10, no trailing line is added.
        /// </summary>
        private void BuildParsingErrorMessage(QuestionImportError[] parseErrors, ImportErrorDescription errorDescription, bool allowContinue)
        {
            errorDescription.Title = Resources.QuestionFormatIssue;

            var errorMessageBuilder = new StringBuilder();

            errorMessageBuilder.AppendLine(Resources.QuestionsImproperlyFormatted);

            if (allowContinue)
            {
                errorMessageBuilder.AppendLine(Resources.ContinueWithProperlyFormattedQuestions);
            }
            
            int errorsShown = 0;

            foreach (var error in parseErrors)
            {
                errorMessageBuilder.AppendLine(String.Format(Resources.LineXError, error.SourceLine.Line, error.ErrorText));
                errorsShown++;

                if (errorsShown >= 10)
                {
                    int errorsNotShown = parseErrors.Length - errorsShown;

                    if (errorsNotShown <= 0)
                        break;

                    var errorFormat = errorsNotShown == 1 
                                          ? Resources.AndXMoreError 
                                          : Resources.AndXMoreErrors;

                    errorMessageBuilder.AppendLine(string.Format(errorFormat, errorsNotShown));

                    break;
                }
            }

            errorDescription.ErrorMessage = errorMessageBuilder.ToString();
            errorDescription.SkipErrorMessageLinkProcessing = true;
        }

        /// <summary>
        /// A missing reason falls back to the unexpected-error text.
        /// </summary>
        private void GetFileReadFailureErrorDescription(ImportErrorDescription errorDescription, QuestionFileReadFailureReason? failureReason)
        {
            errorDescription.Title = Resources.ErrorImportingQuestions;

            if (failureReason.HasValue)
            {
                errorDescription.ErrorMessage = this.GetFailureReasonErrorString(failureReason.Value);
            }
            else
            {
                errorDescription.ErrorMessage = Resources.UnexpectedErrorWhileImportingQuestions;
            }
        }

        private string GetFailureReasonErrorString(QuestionFileReadFailureReason failureReason)
        {
            switch (failureReason)
            {
                case QuestionFileReadFailureReason.ExcelNotInstalled:
                    return Resources.ExcelNotInstalled;
                case QuestionFileReadFailureReason.MinimumExcelVersionNotFound:
                    return Resources.MinimumExcelVersionNotInstalled;
                case QuestionFileReadFailureReason.MinimumVersionForXslxFileNotFound:
                    return Resources.MinimumVersionForXlsxNotInstalled;
                case QuestionFileReadFailureReason.FileNotValid:
                    return Resources.QuestionFileNotValid;
                case QuestionFileReadFailureReason.ErrorReadingFile:
                    return Resources.ErrorReadingQuestionFile;
                default:
                    // Any enum value not listed above throws.
                    throw new ArgumentOutOfRangeException("failureReason");
            }
        }

        private void GetUnknownErrorDescription(ImportErrorDescription errorDescription)
        {
            errorDescription.ErrorMessage = Resources.UnexpectedErrorWhileImportingQuestions;
            errorDescription.Title = Resources.ErrorImportingQuestions;
        }

    }
}
