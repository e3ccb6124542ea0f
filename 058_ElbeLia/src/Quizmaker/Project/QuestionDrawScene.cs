/*
 * Defines a scene type that reads and writes XML under its own element name. Its three
 * constructors pass straight through to the base scene. Name always reports a fixed legacy value,
 * and the setter discards whatever it is given. The scene's name is also left out of translation
 * export.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using System;

namespace ElbeLia.Quizmaker.Project;

[Serializable]
public sealed class QuestionDrawScene : SimulationScene, IQuestionDrawScene
{
    public new const string LocalName = "qm-question-draw-scene";
    private const string LegacyQuestionDrawSceneName = "QuestionDrawScene";

    protected override XName XName => LocalName;

    public QuestionDrawScene()
       : base()
    {
    }

    public QuestionDrawScene(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public QuestionDrawScene(SerializationInfo info, StreamingContext streamingContext)
        : base(info, streamingContext)
    {
    }

    public override string Name { get => LegacyQuestionDrawSceneName; set { } }

    public override bool ExportNameForTranslation => false;
}
