/*
 * Stores six default quiz settings: points awarded, allowed attempts, shuffling, skipping, and
 * whether feedback shows for graded and for survey questions. Each setter adds a history entry
 * through AddHistory before it changes its field, and only when the new value differs. The fields
 * persist in two ways: as attributes of a "defaults" XML element, and as named entries for binary
 * serialization. The two forms use different key names for the same fields.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using System;
using Zaldaren.History;
using Zaldaren.Enums;
namespace ElbeLia.Quiz;

[Serializable]
public sealed class QuestionDefaults :
    HistoryCollectionItem,
    IQuestionDefaults
{
    #region Fields

    /// <summary>
    /// These initializers give a new instance 10 points, unlimited attempts, shuffle on, skip off,
    /// graded feedback on and survey feedback off.
    /// </summary>
    int pointsAwarded = 10;
    InteractionAttempts attempts = InteractionAttempts.Unlimited;
    bool shuffle = true;
    bool allowSkip = false;
    bool showFeedbackGraded = true;
    bool showFeedbackSurvey = false;

    #endregion

    #region Constructors

    public QuestionDefaults()
    {
       
    }

    public QuestionDefaults(QuestionDefaults other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        pointsAwarded = other.pointsAwarded;
        attempts = other.attempts;
        shuffle = other.shuffle;
        allowSkip = other.allowSkip;
        showFeedbackGraded = other.showFeedbackGraded;
        showFeedbackSurvey = other.showFeedbackSurvey;
    }

    public QuestionDefaults(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    #endregion

    #region Properties

    public int PointsAwarded
    {
        get => pointsAwarded;
        set
        {
            if (pointsAwarded != value)
            {
                // The history entry is added before the field changes and only on a real change,
                // so assigning the current value, such as 10 when points are already 10, adds no
                // entry.
                AddHistory(CaptureResources.Resources.Points);
                pointsAwarded = value;
            }
        }
    }

    public InteractionAttempts Attempts
    {
        get => attempts;
        set
        {
            if (attempts != value)
            {
                AddHistory(CaptureResources.Resources.Attempts);
                attempts = value;
            }
        }
    }

    public bool Shuffle
    {
        get => shuffle;
        set
        {
            if (shuffle != value)
            {
                AddHistory(CaptureResources.Resources.Shuffle);
                shuffle = value;
            }
        }
    }

    public bool AllowSkip
    {
        get => allowSkip;
        set
        {
            if (allowSkip != value)
            {
                AddHistory(CaptureResources.Resources.Skip);
                allowSkip = value;
            }
        }
    }

    public bool ShowFeedbackGraded
    {
        get => showFeedbackGraded;
        set
        {
            if (showFeedbackGraded != value)
            {
                // Both feedback flags record history under the same Feedback label, so their
                // entries cannot be told apart by name.
                AddHistory(CaptureResources.Resources.Feedback);
                showFeedbackGraded = value;
            }
        }
    }


    public bool ShowFeedbackSurvey
    {
        get => showFeedbackSurvey;
        set
        {
            if (showFeedbackSurvey != value)
            {
                AddHistory(CaptureResources.Resources.Feedback);
                showFeedbackSurvey = value;
            }
        }
    }

    #endregion

    #region Overrides

    protected override XName XName => "defaults";

    #endregion

    #region IXSerializable Members

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(
            new XAttribute("points", pointsAwarded),
            new XAttribute("attempts", (int)attempts),
            new XAttribute("shuffle", shuffle),
            new XAttribute("allowSkip", allowSkip),
             new XAttribute("gradFdbk", showFeedbackGraded),
              new XAttribute("survFdbk", showFeedbackSurvey));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Explicit XAttribute casts throw when the attribute is missing, so an element lacking any
        // of the six attributes fails to load instead of keeping the field defaults.
        pointsAwarded = (int)xelement.Attribute("points");
        attempts = (InteractionAttempts)(int)xelement.Attribute("attempts");
        shuffle = (bool)xelement.Attribute("shuffle");
        allowSkip = (bool)xelement.Attribute("allowSkip");
        showFeedbackGraded = (bool)xelement.Attribute("gradFdbk");
        showFeedbackSurvey = (bool)xelement.Attribute("survFdbk");
    }

    #endregion

    #region ISerializable Members

    public QuestionDefaults(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("pointsAwarded", pointsAwarded);
        info.AddValue("attempts", attempts);
        info.AddValue("shuffle", shuffle);
        info.AddValue("allowSkip", allowSkip);
        // The binary key for the graded flag is "showFeedback", which differs from the field's
        // name; SetObjectData reads the same key, so the two must change together.
        info.AddValue("showFeedback", showFeedbackGraded);
        info.AddValue("showFeedbackSurvey", showFeedbackSurvey);
    }

    /// <summary>
    /// Entries go to the base first. Attempts is matched by a non-null value and unboxed to the
    /// enum, then the int and bool keys are tried in order, and the survey flag's check gives the
    /// final result.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        object oValue;

        if ((oValue = entry.GetValue("attempts")) != null)
        {
            attempts = (InteractionAttempts)oValue;
            return true;
        }

        if (entry.GetInt32(c, "pointsAwarded", ref pointsAwarded))
            return true;

        if (entry.GetBoolean(c, "shuffle", ref shuffle))
            return true;

        if (entry.GetBoolean(c, "allowSkip", ref allowSkip))
            return true;

        if (entry.GetBoolean(c, "showFeedback", ref showFeedbackGraded))
            return true;

        return entry.GetBoolean(c, "showFeedbackSurvey", ref showFeedbackSurvey);

    }
    #endregion

}
