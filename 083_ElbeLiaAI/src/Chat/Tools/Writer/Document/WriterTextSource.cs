/*
 * Bundles the base format, the style factories and the starting document state needed to build a
 * TextEditor for one of three targets: an existing text box, a new text box on a slide, or slide
 * notes. Because the constructor is private, instances can be made only through the three factory
 * methods, each of which fills the fields for its case. Instances are immutable once built.
 * CreateEditor builds a TextEditor from BaseFormat and then loads the stored or supplied state
 * with the two style factories.
 */
#nullable enable
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;

namespace ElbeLia.AI.Chat.Tools.Writer.Document
{
    /// <summary>
    /// Describes formatting defaults and text-rule context used for an edited object.
    /// </summary>
    internal sealed class WriterTextSource
    {
        public ITextBaseFormat? BaseFormat { get; }

        public ITextStyleFactory? TextStyleFactory { get; }

        public IThemeTextStyleFactory? ThemeTextStyleFactory { get; }

        public string? DocumentState { get; }

        public ITextBoxBase? TextBox { get; }

        public bool IsNotes { get; }

        private WriterTextSource(
            ITextBaseFormat? baseFormat,
            ITextStyleFactory? textStyleFactory,
            IThemeTextStyleFactory? themeTextStyleFactory,
            string? documentState,
            ITextBoxBase? textBox,
            bool isNotes)
        {
            BaseFormat = baseFormat;
            TextStyleFactory = textStyleFactory;
            ThemeTextStyleFactory = themeTextStyleFactory;
            DocumentState = documentState;
            TextBox = textBox;
            IsNotes = isNotes;
        }

        public static WriterTextSource ForTextBox(
            ITextBoxBase textBox,
            string? documentState = null)
        {
            // A non-null documentState overrides the box's DisplayText. BaseFormat is set only
            // when the box itself implements ITextBaseFormat and is null otherwise.
            return new WriterTextSource(
                textBox as ITextBaseFormat,
                textBox is null ? null : new TextStyleFactory(textBox.Slide),
                textBox?.ThemeTextStyleFactory,
                documentState ?? textBox?.DisplayText,
                textBox,
                isNotes: false);
        }

        public static WriterTextSource ForNewTextBox(ISlideBase? slide)
        {
            // A new box has no existing text or format of its own, so only a style factory bound
            // to the slide is supplied, and none at all when slide is null.
            return new WriterTextSource(
                baseFormat: null,
                slide is null ? null : new TextStyleFactory(slide),
                themeTextStyleFactory: null,
                documentState: null,
                textBox: null,
                isNotes: false);
        }

        public static WriterTextSource ForNotes(
            ISlide slide,
            string? documentState = null)
        {
            var playerData = slide.Project?.PlayerData;
            var transcript = slide as IPlayerTranscript;

            // DocumentState for notes is never null: the explicit state is used first, then
            // slide.Note, then an empty string. NotesTextBaseFormat is still built when Project is
            // null or the slide is not an IPlayerTranscript; it then receives null for that input.
            return new WriterTextSource(
                new NotesTextBaseFormat(playerData, transcript),
                new SlideNotesTextStyleFactory(slide.NotesTextStyles),
                themeTextStyleFactory: null,
                documentState: documentState ?? slide.Note ?? string.Empty,
                textBox: null,
                isNotes: true);
        }

        public TextEditor CreateEditor()
        {
            return CreateEditor(DocumentState);
        }

        /// <summary>
        /// Passing null here does not fall back to DocumentState; only the parameterless overload
        /// uses the stored state.
        /// </summary>
        public TextEditor CreateEditor(string? documentState)
        {
            var editor = new TextEditor(BaseFormat);
            editor.LoadRtfOrState(
                documentState,
                TextStyleFactory,
                ThemeTextStyleFactory);

            return editor;
        }
    }
}
