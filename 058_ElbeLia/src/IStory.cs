/*
 * Project contract for a story, adding quiz management, recordings, a recording editor, a cursor
 * context and training settings chosen by recording mode. The IClipboard alias pins that name to
 * the Zaldaren.Model type among the namespaces in scope.
 */
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using Zaldaren.Windows.Forms.Spelling;
using IClipboard = Zaldaren.Model.IClipboard;

namespace ElbeLia;

public interface IStory : IProject, IClipboard, ISpellCheckerRules, IPlayerProject, ITranslationMediaItemsProvider
{
    IQuizManager QuizManager { get; }

    IRecordings Recordings { get; }

    RecordingEditor RecordingEditor { get; }

    CursorContext CursorContext { get; }

    ITrainingSettings GetTrainingSettings(RecordingMode recordingMode);
}
