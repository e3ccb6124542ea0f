/*
 * Finds translation layout issues for one text box. SavePreTranslationState records a snapshot of
 * the primary language's layout. GetIssues then measures each language's text against the shape
 * and that snapshot and yields ShapeIssue objects. No issues come out until a snapshot exists. The
 * snapshot is the only state that is serialized, through either SerializationInfo or XML.
 */
namespace Zaldaren.Design.ErrorList.Issues.Internal;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using TextControl = Zaldaren.Design;

/// <summary>
/// TextBox is never serialized or copied, so after deserialization or cloning it must be assigned
/// before GetIssues or SavePreTranslationState runs.
/// </summary>
[Serializable]
internal sealed class TextBoxBaseIssueFinder : IXSerializable
{
    /// <summary>
    /// Null means no snapshot was taken, and then GetIssuesForLanguage yields nothing.
    /// </summary>
    private PreTranslationState? preTranslationState;

    public TextBoxBase TextBox { get; set; }

    public TextBoxBaseIssueFinder()
    {
    }

    /// <summary>
    /// Copies only the snapshot through ObjectCloner; TextBox stays null here.
    /// </summary>
    public TextBoxBaseIssueFinder(TextBoxBaseIssueFinder other, CopyOptions copyOptions)
    {
        preTranslationState = ObjectCloner.CloneMember(other.preTranslationState, copyOptions);
    }

    public TextBoxBaseIssueFinder(TextBoxBase textBox)
    {
        TextBox = textBox;
    }

    /// <summary>
    /// TextBox is set by the chained constructor before ReadXElement loads the snapshot.
    /// </summary>
    public TextBoxBaseIssueFinder(TextBoxBase textBox, XElement element, IXContext context) : this(textBox)
    {
        this.ReadXElement(element, context);
    }

    /// <summary>
    /// Binary deserialization constructor paired with GetObjectData; restores only the snapshot
    /// under the shared key.
    /// </summary>
    private TextBoxBaseIssueFinder(SerializationInfo info, StreamingContext context)
    {
        preTranslationState = info.GetValue<PreTranslationState>(SerializationConstants.PreTranslationState, null);
    }

    public void SavePreTranslationState()
    {
        // Multi-language projects snapshot the primary language; otherwise null is passed, the
        // same value GetIssuesForLanguage uses for single-language projects.
        var language = ProjectProvider.Current?.IsMultiLanguageProject == true ? ProjectProvider.Current.Languages.PrimaryLanguage : null;
        using var textReader = new TextControl.TextReader(TextBox);
        TextBox.LoadTextReaderForLanguage(textReader, language);
        // Of these values only HasScrollBars and ShapeSize are read by the checks in this class;
        // overflow is computed here without a cancellation token.
        preTranslationState = new PreTranslationState
        {
            TextOverflowsBounds = CheckIfTextOverflowsBounds(textReader, language) != null,
            HasScrollBars = textReader.HasScrollBars,
            ShapeSize = this.GetShapeSize(),
            TextSize = this.GetTextSize(textReader),
            LineCount = textReader.LineCount
        };
    }

    /// <summary>
    /// Returns false when the shape is detached at any level: its owner, its slide's owner, the
    /// root slide's owner or the scene's owner. A slide that is a shape state first sends the check
    /// back through the shape it belongs to.
    /// </summary>
    public bool IsPartOfProject(IShape shape)
    {
        if (shape.Slide is IShapeState state && !IsPartOfProject(state.Shape))
        {
            return false;
        }

        // The null-conditional chain makes a missing Slide, RootSlide or Scene count as not part
        // of the project instead of throwing.
        return shape.Owner != null
            && shape.Slide?.Owner != null
            && shape.Slide?.RootSlide?.Owner != null
            && shape.Slide.RootSlide.Scene?.Owner != null;
    }

    /// <summary>
    /// Lazy iterator: no check runs until enumeration starts, and cancellation surfaces as
    /// OperationCanceledException from MoveNext.
    /// </summary>
    public IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // A text box with states yields no issues at all.
        if (TextBox.HasStates)
        {
            yield break;
        }

        if (!this.IsPartOfProject(TextBox))
        {
            yield break;
        }

        // The primary language is checked and yielded first, then each other language, skipping
        // any issue whose code the primary language already produced.
        if (ProjectProvider.Current?.IsMultiLanguageProject == true)
        {
            var primaryLanguage = ProjectProvider.Current.Languages.PrimaryLanguage;

            // Materialized so the same list is both yielded and used for the code filter below.
            var primaryIssues = preTranslationState != null
                ? this.GetIssuesForLanguage(cancellationToken, primaryLanguage).Where(issue => issue != null).ToList()
                : [];

            foreach (var issue in primaryIssues)
            {
                cancellationToken.ThrowIfCancellationRequested();

                yield return issue;
            }

            // Example: if the primary language reports TextScrollBarsAdded, another language
            // adding scroll bars is dropped, but its TextBoundsIsNowLarger is still yielded.
            var primaryIssueCodes = primaryIssues.Select(issue => issue.Code).ToList();

            cancellationToken.ThrowIfCancellationRequested();

            foreach (var language in ProjectProvider.Current.Languages.Where(lang => !lang.Equals(primaryLanguage)))
            {
                cancellationToken.ThrowIfCancellationRequested();

                foreach (var issue in this.GetIssuesForLanguage(cancellationToken, language).Where(issue => issue != null))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    if (primaryIssueCodes.Contains(issue.Code))
                    {
                        // lets not have identical issues for both primary and other languages
                        continue;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    yield return issue;
                }
            }
        }
        else
        {
            // Single-language projects run the checks once with a null language.
            cancellationToken.ThrowIfCancellationRequested();

            foreach (var issue in this.GetIssuesForLanguage(cancellationToken).Where(issue => issue != null))
            {
                cancellationToken.ThrowIfCancellationRequested();

                yield return issue;
            }
        }
    }

    /// <summary>
    /// Yields up to three issues for one language, or none when there is no snapshot or the
    /// language's text is empty or whitespace. A null language checks the text box's own
    /// InternalText and PlainText instead of the per-language text.
    /// </summary>
    private IEnumerable<IPotentialIssue> GetIssuesForLanguage(CancellationToken cancellationToken, ILanguage? language = null)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (preTranslationState == null)
        {
            yield break;
        }

        if (language == null)
        {
            if (string.IsNullOrWhiteSpace(TextBox.InternalText) || string.IsNullOrWhiteSpace(TextBox.PlainText))
            {
                yield break;
            }
        }
        else if (string.IsNullOrWhiteSpace(TextBox.InternalTextForLanguage(language)) || string.IsNullOrWhiteSpace(TextBox.GetPlainTextForLanguage(language)))
        {
            yield break;
        }

        // A fresh reader is loaded for this language, so overflow and scroll bars are measured on
        // the translated text.
        using var textReader = new TextControl.TextReader(TextBox);
        TextBox.LoadTextReaderForLanguage(textReader, language);

        // ReSharper disable once UseCollectionExpression
        foreach (var issue in new List<IPotentialIssue>
                 {
                     CheckIfTextOverflowsBounds(textReader, language, cancellationToken),
                     CheckIfTextScrollBarsChangedAfterTranslation(textReader, language, cancellationToken),
                     CheckIfTextBoxShapeSizeChangedAfterTranslation(language, cancellationToken)
                 }.Where(issue => issue != null))
        {
            cancellationToken.ThrowIfCancellationRequested();

            yield return issue;
        }
    }

    private Size GetTextSize(ITextReader textControl)
    {
        return textControl.Occupied.Size.ToSize();
    }

    /// <summary>
    /// The shape size comes from the text box's location after NormalizeRectangle.
    /// </summary>
    private Size GetShapeSize()
    {
        return TextBox.Location.NormalizeRectangle().Size.ToSize();
    }

    /// <summary>
    /// Reports overflow only for Resize autofit without scroll bars, when the text exceeds the
    /// shape in either dimension. Example: 90x55 text in a 100x40 shape overflows in height; a
    /// visible appearance makes it an Error, otherwise a Warning, each with its own code.
    /// </summary>
    private IPotentialIssue CheckIfTextOverflowsBounds(ITextReader textControl, ILanguage language, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (textControl.HasScrollBars || TextBox.Autofit != Autofit.Resize)
        {
            return null;
        }

        var shapeSize = this.GetShapeSize();
        var textSize = this.GetTextSize(textControl);

        // Rotated text swaps the measured width and height to match the shape's axes, e.g. 120x30
        // text is compared as 30x120.
        if (TextBox.TextDirection == TextDirection.Rotated90 || TextBox.TextDirection == TextDirection.Rotated270)
        {
            textSize = new Size(textSize.Height, textSize.Width);
        }

        if (textSize.Height > shapeSize.Height || textSize.Width > shapeSize.Width)
        {
            var visible = TextBox.Appearance.Visible;
            var code = visible ? IssueCode.TextOverflowWithAppearance : IssueCode.TextOverflowWithoutAppearance;
            var severity = visible ? IssueSeverity.Error : IssueSeverity.Warning;
            return new ShapeIssue(TextBox) { Code = code, Severity = severity, Language = language };
        }

        return null;
    }

    /// <summary>
    /// Warns when scroll bars differ from the snapshot: TextScrollBarsAdded if present now,
    /// TextScrollBarsRemoved if gone.
    /// </summary>
    private IPotentialIssue CheckIfTextScrollBarsChangedAfterTranslation(ITextReader textControl, ILanguage language, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        // The snapshot is non-null here because GetIssuesForLanguage returns early otherwise; an
        // empty snapshot ShapeSize turns the check off.
        if (preTranslationState.ShapeSize.IsEmpty)
        {
            return null;
        }

        if (textControl.HasScrollBars != preTranslationState.HasScrollBars)
        {
            var issueCode = textControl.HasScrollBars ? IssueCode.TextScrollBarsAdded : IssueCode.TextScrollBarsRemoved;
            return new ShapeIssue(TextBox) { Code = issueCode, Severity = IssueSeverity.Warning, Language = language };
        }

        return null;
    }

    /// <summary>
    /// For Shrink autofit, a shape size that differs from the snapshot is an Error. Any dimension
    /// growing gives TextBoundsIsNowLarger, otherwise TextBoundsIsNowSmaller. Example: a 200x50
    /// snapshot against a 180x60 shape is Larger because the height grew.
    /// </summary>
    private IPotentialIssue CheckIfTextBoxShapeSizeChangedAfterTranslation(ILanguage language, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        if (TextBox.Autofit != Autofit.Shrink)
        {
            return null;
        }

        var shapeSize = this.GetShapeSize();
        var languageDefaultSize = preTranslationState.ShapeSize;

        if (languageDefaultSize.IsEmpty)
        {
            return null;
        }

        if (shapeSize != languageDefaultSize)
        {
            // A size change on a text box with a hidden appearance is not reported.
            if (TextBox.Appearance.Visible)
            {
                var code = shapeSize.Width > languageDefaultSize.Width || shapeSize.Height > languageDefaultSize.Height
                    ? IssueCode.TextBoundsIsNowLarger
                    : IssueCode.TextBoundsIsNowSmaller;

                return new ShapeIssue(TextBox) { Code = code, Severity = IssueSeverity.Error, Language = language };
            }

            return null;
        }

        return null;
    }

    /// <summary>
    /// Stores only the snapshot, under the key the deserialization constructor reads.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.PreTranslationState, preTranslationState);
    }

    /// <summary>
    /// The name argument is required despite its null default, and null throws
    /// ArgumentNullException; without a snapshot the element is empty.
    /// </summary>
    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var element = new XElement(name ?? throw new ArgumentNullException(nameof(name)));

        if (preTranslationState != null)
        {
            element.Add(preTranslationState.CreateXElement(writer, SerializationConstants.PreTranslationState));
        }

        return element;
    }

    /// <summary>
    /// Replaces the snapshot from the child element or resets it to null when that element is
    /// absent, discarding any earlier snapshot.
    /// </summary>
    public void ReadXElement(XElement element, IXContext context)
    {
        preTranslationState = element.HasElement(SerializationConstants.PreTranslationState) ? new PreTranslationState(element.Element(SerializationConstants.PreTranslationState), context) : null;
    }

    /// <summary>
    /// The key is the field name, shared by binary and XML serialization, so renaming the field
    /// changes the stored key and stops existing data from loading.
    /// </summary>
    private static class SerializationConstants
    {
        public const string PreTranslationState = nameof(preTranslationState);
    }
}
