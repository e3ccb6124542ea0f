/*
 * Drives the JavaScript editor dialog. Editor text lives in the view and is only reached through
 * the supplied get, set and select delegates. The shape list lets the user insert a constant that
 * references a slide object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Wpf;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class JavaScriptEditorViewModel : NotifyPropertyChangedSource
{
    private JavaScriptEditorShapeComboItem selectedShapeItem;
    private readonly System.Func<string> getEditorText;
    private readonly System.Action<string> setEditorText;
    private readonly System.Action<int, int> selectText;

    /// <summary>
    /// Reads the editor's current text each time, so it reflects user edits rather than the
    /// constructor argument.
    /// </summary>
    public string JavaScript => getEditorText();

    public ICommand AddRefCommand { get; }

    public List<JavaScriptEditorShapeComboItem> ShapeItems { get; }

    public bool HasShapeItems => ShapeItems.Any();

    public JavaScriptEditorShapeComboItem SelectedShapeItem
    {
        get => selectedShapeItem;
        set
        {
            if (selectedShapeItem == value) {return;}

            selectedShapeItem = value;
            NotifyPropertyChanged(nameof(SelectedShapeItem));
        }
    }

    public JavaScriptEditorViewModel(string javaScript, System.Action<string> setEditorText,
        System.Func<string> getEditorText, System.Action<int, int> selectText)
    {
        this.setEditorText = setEditorText;
        this.getEditorText = getEditorText;
        this.selectText = selectText;

        setEditorText(javaScript);

        AddRefCommand = new Command(AddVarRef);
        ShapeItems = new List<JavaScriptEditorShapeComboItem>();

        LoadShapeItems();
    }

    /// <summary>
    /// Lists the current slide's shapes sorted by display name and preselects the first. With no
    /// current slide the list stays empty.
    /// </summary>
    private void LoadShapeItems()
    {
        var slideBase = ProjectProvider.CurrentSlideBase;
        if (slideBase == null) {return;}

        foreach (Zaldaren.Design.IShape shape in slideBase.Shapes)
        {
            ShapeItems.Add(new JavaScriptEditorShapeComboItem(shape));
        }

        ShapeItems.Sort();

        SelectedShapeItem = ShapeItems.FirstOrDefault();
    }

    /// <summary>
    /// Inserts a "const name = object('key');" line after the leading block of const lines, then
    /// selects it. For "const a = object('x');" (22 characters, no line break), the loop computes
    /// index 24, which is past the end. A line break is therefore appended, and the new line goes
    /// at index 24. Empty text gets the line at index 0.
    /// </summary>
    private void AddVarRef()
    {
        if (SelectedShapeItem == null) {return;}

        var editorText = getEditorText.Invoke();

        int selStartIndex = 0;

        foreach (var line in editorText.Split(new[]{"\r\n"}, System.StringSplitOptions.None))
        {
            if (!line.StartsWith("const ", System.StringComparison.Ordinal))
            {
                break;
            }

            selStartIndex += line.Length + "\r\n".Length;

            // An index past the end means the last const line had no trailing line break, so one
            // is added before inserting there.
            if (selStartIndex <= editorText.Length) {continue;}

            editorText += "\r\n";
            selStartIndex = editorText.Length;
            break;
        }

        var varRef = string.Format("const {0} = object('{1}');\r\n",
            new VariableValidator().StripInvalidVariableNameChars(SelectedShapeItem.DisplayName).ToCamelCase(),
            SelectedShapeItem.UniqueKey);

        var newJavaScript = editorText.Insert(selStartIndex, varRef);

        setEditorText(newJavaScript);
        // The selection covers the inserted declaration without its trailing line break.
        selectText(selStartIndex, varRef.Length - "\r\n".Length);

        var attributes = new Dictionary<string, object>
        {
            { "project-id", ProjectFile.Current.Guid.ToString() }
        };
        Zaldaren.Instances.Analytics.Track("jsapi-add-ref", attributes);
    }
}
