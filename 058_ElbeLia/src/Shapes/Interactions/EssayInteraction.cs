/*
 * Makes a multi-line essay variant of the text-entry interaction, reusing the base class's
 * construction, copy and serialization paths. It changes only the element name, the type
 * identifiers, the default 5000-character cap, the text box height and the Enter-key submission.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class EssayInteraction : TextEntryInteraction, IEssayInteractionShape
{
    public new const string LocalName = "essay";
    /// <summary>
    /// Because LocalName hides the base constant, the XML element name here is "essay".
    /// </summary>
    protected override XName XName => LocalName;
                    
    #region Constructors

    public EssayInteraction()
    {
    }

    public EssayInteraction(EssayInteraction other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public EssayInteraction(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private EssayInteraction(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    public int MaxEssayCharacters
    {
        // There is no backing field: the limit lives on TextBox, and the cast throws if TextBox
        // does not implement ILengthLimitedTextEntry.
        get => ((ILengthLimitedTextEntry)TextBox).MaxLength;
        set
        {
            ((ILengthLimitedTextEntry)TextBox).MaxLength = value;
        }
    }

    public override void CreateTextEntry()
    {
        // The base setup runs first, and then the default cap of 5000 characters is set.
        base.CreateTextEntry();
        ((ILengthLimitedTextEntry)TextBox).MaxLength = 5000;
    }

    protected override string DefaultName => CaptureResources.Resources.Essay;
    protected override string InteractionTypeId => "Essay";
    public override InteractionType InteractionType => InteractionType.Essay;

    protected override float GetTextBoxHeight(float y)
    {
        // The box reaches to 20 units above the slide's bottom edge; for example, a slide height
        // of 540 with y = 100 gives 420.
        return this.Slide.Size.Height - y - 20;
    }

    public override eInteractionType PublishInteractionType => eInteractionType.essay;

    protected override void AddKeyPressSubmission(bwSlideBase slideBase, bwStageObject textEntry)
    {
        // don't need key press submission, since this is a multi-line entry
    }
}
