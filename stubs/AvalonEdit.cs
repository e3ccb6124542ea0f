// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit, the WPF text editor control), which no package
// registry here serves. TextEditor is a plain WPF control over a TextDocument: it holds the text,
// the selection and an undo history, and does cut, copy, paste and select-all through the
// clipboard; it draws no text of its own and highlights nothing (a highlighting definition only
// names its rule sets and holds the colours set on it by name).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

// The markup's XML namespace for the editor's controls.
[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Editing;
    using ICSharpCode.AvalonEdit.Highlighting;

    /// <summary>The editor control: text, selection, undo and the clipboard commands.</summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty WordWrapProperty =
            DependencyProperty.Register(nameof(WordWrap), typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register(nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor), new PropertyMetadata(null));

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor));

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor));

        public static readonly DependencyProperty IsReadOnlyProperty =
            System.Windows.Controls.Primitives.TextBoxBase.IsReadOnlyProperty.AddOwner(typeof(TextEditor));

        private readonly Stack<string> undoStack = new Stack<string>();
        private TextDocument document;
        private bool undoing;

        public TextEditor()
        {
            Document = new TextDocument();
            TextArea = new TextArea(this);
        }

        /// <summary>The editor's settings.</summary>
        public TextEditorOptions Options { get; } = new TextEditorOptions();

        /// <summary>The part of the editor that takes the keyboard focus.</summary>
        public TextArea TextArea { get; }

        /// <summary>Raised after the text changed, by typing, a command or the Text property.</summary>
        public event EventHandler TextChanged;

        public TextDocument Document
        {
            get => document;
            set
            {
                if (document != null)
                {
                    document.Changing -= OnDocumentChanging;
                    document.Changed -= OnDocumentChanged;
                }

                document = value ?? new TextDocument();
                document.Changing += OnDocumentChanging;
                document.Changed += OnDocumentChanged;
                undoStack.Clear();
                SelectionStart = 0;
                SelectionLength = 0;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Text
        {
            get => document.Text;
            set => document.Text = value ?? string.Empty;
        }

        /// <summary>The number of lines of the text (an empty text has one).</summary>
        public int LineCount => document.Text.Split('\n').Length;

        /// <summary>Scrolls to the end of the text; the stand-in shows no text, so there is nothing to move.</summary>
        public void ScrollToEnd()
        {
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        public bool WordWrap
        {
            get => (bool)GetValue(WordWrapProperty);
            set => SetValue(WordWrapProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }

        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        public string SelectedText
        {
            get
            {
                ClampSelection();
                return document.Text.Substring(SelectionStart, SelectionLength);
            }
            set
            {
                ClampSelection();
                document.Replace(SelectionStart, SelectionLength, value ?? string.Empty);
                SelectionLength = (value ?? string.Empty).Length;
            }
        }

        public bool CanUndo => undoStack.Count > 0;

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            undoing = true;
            try
            {
                document.Text = undoStack.Pop();
            }
            finally
            {
                undoing = false;
            }

            ClampSelection();
        }

        /// <summary>Selects the given part of the text; the caret goes to the selection's end.</summary>
        public void Select(int start, int length)
        {
            SelectionStart = start;
            SelectionLength = length;
            ClampSelection();
        }

        /// <summary>Scrolls the given line into view; the stand-in shows no text, so there is nothing to move.</summary>
        public void ScrollToLine(int line)
        {
        }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionLength = document.TextLength;
        }

        public void Copy()
        {
            if (SelectionLength > 0)
            {
                Clipboard.SetText(SelectedText);
            }
        }

        public void Cut()
        {
            if (SelectionLength > 0)
            {
                Copy();
                SelectedText = string.Empty;
            }
        }

        public void Paste()
        {
            if (Clipboard.ContainsText())
            {
                var text = Clipboard.GetText();
                SelectedText = text;
                SelectionStart += text.Length;
                SelectionLength = 0;
            }
        }

        private void ClampSelection()
        {
            SelectionStart = Math.Max(0, Math.Min(SelectionStart, document.TextLength));
            SelectionLength = Math.Max(0, Math.Min(SelectionLength, document.TextLength - SelectionStart));
        }

        private void OnDocumentChanging(object sender, EventArgs e)
        {
            if (!undoing)
            {
                undoStack.Push(document.Text);
            }
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            ClampSelection();
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The text of an editor; every change raises Changing before and Changed after.</summary>
    public sealed class TextDocument
    {
        private string text = string.Empty;

        public TextDocument()
        {
        }

        public TextDocument(string initialText)
        {
            text = initialText ?? string.Empty;
        }

        public event EventHandler Changing;

        public event EventHandler Changed;

        public string Text
        {
            get => text;
            set => Replace(0, text.Length, value ?? string.Empty);
        }

        public int TextLength => text.Length;

        /// <summary>The line of the given number (the first is 1), its line break not counted.</summary>
        public DocumentLine GetLineByNumber(int number)
        {
            var lines = text.Split('\n');
            if (number < 1 || number > lines.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(number));
            }

            int offset = 0;
            for (int i = 0; i < number - 1; i++)
            {
                offset += lines[i].Length + 1;
            }

            return new DocumentLine(number, offset, lines[number - 1].TrimEnd('\r').Length);
        }

        /// <summary>The number of the line holding the given offset (the first is 1).</summary>
        public int GetLineNumberByOffset(int offset)
        {
            offset = Math.Max(0, Math.Min(offset, text.Length));
            int line = 1;
            for (int i = 0; i < offset; i++)
            {
                if (text[i] == '\n')
                {
                    line++;
                }
            }

            return line;
        }

        public void Insert(int offset, string value) => Replace(offset, 0, value);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        public void Replace(int offset, int length, string value)
        {
            if (offset < 0 || length < 0 || offset + length > text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            var newText = text.Substring(0, offset) + value + text.Substring(offset + length);
            if (newText == text)
            {
                return;
            }

            Changing?.Invoke(this, EventArgs.Empty);
            text = newText;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A line of a document: its number, where it starts and ends (its line break not counted).</summary>
    public sealed class DocumentLine
    {
        public DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;
    }
}

namespace ICSharpCode.AvalonEdit
{
    /// <summary>The editor's settings that the program sets.</summary>
    public class TextEditorOptions
    {
        /// <summary>Whether URLs in the text are shown as links (the stand-in shows none either way).</summary>
        public bool EnableHyperlinks { get; set; } = true;
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The editor's text area, the element that takes the keyboard focus; it draws nothing here.</summary>
    public class TextArea : Control
    {
        public TextArea()
        {
            TextView = new ICSharpCode.AvalonEdit.Rendering.TextView(this);
        }

        internal TextArea(TextEditor editor)
            : this()
        {
            Caret = new Caret(editor);
        }

        /// <summary>The caret: at the end of the editor's selection.</summary>
        public Caret Caret { get; }

        /// <summary>The view that would lay the text out.</summary>
        public ICSharpCode.AvalonEdit.Rendering.TextView TextView { get; }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The editor's caret, at the end of its selection.</summary>
    public sealed class Caret
    {
        private readonly TextEditor editor;

        internal Caret(TextEditor editor)
        {
            this.editor = editor;
        }

        public int Offset => editor.SelectionStart + editor.SelectionLength;

        /// <summary>The number of the caret's line (the first is 1).</summary>
        public int Line => editor.Document.GetLineNumberByOffset(Offset);
    }
}

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>The text area's layout: the height of a line in the area's font.</summary>
    public sealed class TextView
    {
        private readonly System.Windows.Controls.Control textArea;

        public TextView(System.Windows.Controls.Control textArea)
        {
            this.textArea = textArea;
        }

        public double DefaultLineHeight => textArea.FontSize * textArea.FontFamily.LineSpacing;
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A syntax highlighting: its name and rule sets.</summary>
    public interface IHighlightingDefinition
    {
        string Name { get; }

        HighlightingRuleSet MainRuleSet { get; }

        /// <summary>The colour of the given name, made on first use so that it can be set.</summary>
        HighlightingColor GetNamedColor(string name);
    }

    /// <summary>A named colour of a highlighting.</summary>
    public class HighlightingColor
    {
        public string Name { get; set; }

        public HighlightingBrush Foreground { get; set; }
    }

    /// <summary>A brush of a highlighting colour.</summary>
    public abstract class HighlightingBrush
    {
        public abstract System.Windows.Media.Brush GetBrush();
    }

    /// <summary>A brush of one solid colour.</summary>
    public sealed class SimpleHighlightingBrush : HighlightingBrush
    {
        private readonly System.Windows.Media.SolidColorBrush brush;

        public SimpleHighlightingBrush(System.Windows.Media.Color color)
        {
            brush = new System.Windows.Media.SolidColorBrush(color);
            brush.Freeze();
        }

        public override System.Windows.Media.Brush GetBrush() => brush;
    }

    public sealed class HighlightingRuleSet
    {
        public string Name { get; set; }

        public IList<HighlightingRule> Rules { get; } = new List<HighlightingRule>();

        public IList<HighlightingSpan> Spans { get; } = new List<HighlightingSpan>();
    }

    public sealed class HighlightingRule
    {
        public System.Text.RegularExpressions.Regex Regex { get; set; }
    }

    public sealed class HighlightingSpan
    {
        public System.Text.RegularExpressions.Regex StartExpression { get; set; }

        public System.Text.RegularExpressions.Regex EndExpression { get; set; }
    }

    /// <summary>A highlighting known by name (XML, JavaScript ...), with empty rule sets.</summary>
    public sealed class NamedHighlightingDefinition : IHighlightingDefinition
    {
        public NamedHighlightingDefinition(string name)
        {
            Name = name;
            MainRuleSet = new HighlightingRuleSet { Name = name };
        }

        public string Name { get; }

        public HighlightingRuleSet MainRuleSet { get; }

        private readonly Dictionary<string, HighlightingColor> namedColors = new Dictionary<string, HighlightingColor>();

        public HighlightingColor GetNamedColor(string name)
        {
            if (!namedColors.TryGetValue(name, out var color))
            {
                color = new HighlightingColor { Name = name };
                namedColors.Add(name, color);
            }

            return color;
        }
    }

    /// <summary>The highlightings the editor knows, by name (their rule sets are empty here).</summary>
    public sealed class HighlightingManager
    {
        private static readonly string[] Names = { "XmlDoc", "C#", "JavaScript", "HTML", "ASP/XHTML", "Boo", "Coco", "CSS", "C++", "Java", "Patch", "PowerShell", "PHP", "Python", "TeX", "TSQL", "VB", "XML", "MarkDown", "Json" };

        private HighlightingManager()
        {
            HighlightingDefinitions = Array.AsReadOnly(Array.ConvertAll(Names, name => (IHighlightingDefinition)new NamedHighlightingDefinition(name)));
        }

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public System.Collections.ObjectModel.ReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions { get; }
    }

    /// <summary>Turns a highlighting's name into its definition.</summary>
    public sealed class HighlightingDefinitionTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string name ? new NamedHighlightingDefinition(name) : base.ConvertFrom(context, culture, value);
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// Reads a highlighting definition (.xshd): its name and the names of its colours, which can
    /// then be set; its rules are not read, since nothing is highlighted here.
    /// </summary>
    public static class HighlightingLoader
    {
        public static IHighlightingDefinition Load(System.Xml.XmlReader reader, HighlightingManager resolver)
        {
            NamedHighlightingDefinition definition = null;
            while (reader.Read())
            {
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    continue;
                }

                if (definition == null)
                {
                    definition = new NamedHighlightingDefinition(reader.GetAttribute("name") ?? string.Empty);
                }
                else if (reader.LocalName == "Color" && reader.GetAttribute("name") is string colorName)
                {
                    definition.GetNamedColor(colorName);
                }
            }

            return definition ?? throw new System.Xml.XmlException("The highlighting definition is empty.");
        }
    }
}
