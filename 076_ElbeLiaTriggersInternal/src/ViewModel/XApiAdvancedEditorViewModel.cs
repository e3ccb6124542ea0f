/*
 * Backs a dialog for editing the JSON text of an xAPI statement. The view passes in delegates that
 * read the editor text, replace the selection and select whole lines, and every edit goes through
 * them. The insert commands select the lines of an existing verb, object or result property and
 * overwrite them with a template. Choosing a variable inserts its %Name% placeholder at the
 * selection. Committing runs a two-step validation before calling the OK callback. Reset rebuilds
 * the text from the trigger's saved statement data.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Command = Zaldaren.Wpf.Command;
using Action = System.Action;
using ICommand = System.Windows.Input.ICommand;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel;

using Resources = ElbeLia.Triggers.Properties.Resources;

internal sealed class XApiAdvancedEditorViewModel : AutoCompleteBoxViewModelBase
{
    #region Components

    public ICommand CommitDialog { get; }

    public ICommand InsertVerb { get; }

    public ICommand InsertObject { get; }

    public ICommand InsertResult { get; }

    public ICommand Reset { get; }

    public BitmapImage VariablesButtonImage { get; }

    public BitmapImage XApiButtonImage { get; }

    public string DisplayName { get; set; }

    public override string CustomText { get; set; }

    /// <summary>
    /// This is read from the editor on every access, so it always matches what the user has typed.
    /// It raises no change notification.
    /// </summary>
    public string RawJson => getEditorText();

    private bool variablesPopupOpen;

    /// <summary>
    /// The setter notifies on every set, even when the value does not change. Commit sets it to
    /// false after an option is chosen.
    /// </summary>
    public bool VariablesPopupOpen
    {
        get => variablesPopupOpen;
        set
        {
            variablesPopupOpen = value;
            NotifyPropertyChanged(nameof(VariablesPopupOpen));
        }
    }

    private bool xApiPopupOpen;

    /// <summary>
    /// SetProperty sets this to false after each insert, which closes the xAPI popup once a
    /// template is placed.
    /// </summary>
    public bool XApiPopupOpen
    {
        get => xApiPopupOpen;
        set
        {
            xApiPopupOpen = value;
            NotifyPropertyChanged(nameof(XApiPopupOpen));
        }
    }

    #endregion Components

    #region Private Members

    /// <summary>
    /// Built once in the constructor. The same sequence feeds both Options for the view and
    /// GetAvailableOptions.
    /// </summary>
    private readonly IEnumerable<ITriggerOption> options;

    private readonly ITrigger trigger;
    /// <summary>
    /// The view supplies these editor callbacks, so the view model never keeps its own copy of the
    /// text.
    /// </summary>
    private readonly Action<string> setEditorText;
    private readonly Func<string> getEditorText;
    private readonly Action<string> setSelectedText;
    /// <summary>
    /// Takes a start and an end line. SetProperty calls it before ReplaceText, so the inserted
    /// template overwrites exactly those lines.
    /// </summary>
    private readonly Action<int, int> setSelectedLineRange;

    #endregion Private Members

    #region Constructor

    public XApiAdvancedEditorViewModel(string json,
        string displayName,
        ITrigger trigger,
        Action onOk,
        Action<string> setEditorText,
        Func<string> getEditorText,
        Action<string> setSelectedText,
        Action<int, int> setSelectedLineRange)
    {
        // The editor receives the prettified form of the incoming JSON, written through the
        // delegate parameter before any field is assigned.
        setEditorText(new XApiJsonTemplate(json).TryPrettify());
        DisplayName = displayName;
        this.trigger = trigger;
        this.setEditorText = setEditorText;
        this.getEditorText = getEditorText;
        this.setSelectedText = setSelectedText;
        this.setSelectedLineRange = setSelectedLineRange;

        VariablesButtonImage = StockResources.GetSharedImage(StockImages.Variables).ToBitmapImage();
        XApiButtonImage = StockResources.GetSharedImage(StockImages.XApiButtonImage).ToBitmapImage();

        options = CreateGroupedVariableOptions().Grouped;

        Options = new(options);
        // The starting category filter is whichever one NavigateToSelected picks for the options
        // just built.
        SelectedCategoryFilter = CategoryFilters.NavigateToSelected(Options);

        // Initialize Commands

        CommitDialog = new Command(() =>
        {
            // onOk runs only when Validate returns true. Otherwise the command does nothing more.
            if (Validate())
            {
                onOk();
            }
        });

        InsertVerb = new Command(OnInsertVerb);

        InsertObject = new Command(OnInsertObject);

        InsertResult = new Command(OnInsertResult);
        Reset = new Command(OnReset);
    }

    #endregion Constructor

    #region Factory

    /// <summary>
    /// Each variable option's action inserts that variable's placeholder. IsSelected always returns
    /// false, so no variable is marked as current.
    /// </summary>
    private GroupedVariableOptions CreateGroupedVariableOptions()
    {
        return new(
            trigger.Variables,
            CreateNewVariableAction(),
            IsSelected,
            variable => () => ApplyVariable(variable),
            trigger.Slide);

        bool IsSelected(IVariable variable) => false;
    }

    private Action CreateNewVariableAction() => () =>
    {
        var newVariable = this.trigger.CreateVariable();

        // CreateVariable can return null, and only a variable that was actually created is
        // inserted.
        if (newVariable is not null)
        {
            ApplyVariable(newVariable);
        }
    };

    #endregion Factory

    #region Logic

    private void ApplyVariable(IVariableWrapper variable)
    {
        // For example, a variable named Score inserts %Score% in place of the current selection.
        ReplaceText($@"%{variable.Name}%");
    }

    /// <summary>
    /// Looks up where propertyName sits in the JSON produced by ToJson with the trigger's
    /// variables, then selects that line range. When the property is absent, it selects the first
    /// line and prepends an opening brace and a newline. That way the replaced first line becomes
    /// the brace, followed by the new property.
    /// </summary>
    private void SetProperty(string propertyName, string propertyJson)
    {
        var jsonTemplate = new XApiJsonTemplate(this.getEditorText());
        if (XApiHelper.TryParseLineRange(jsonTemplate.ToJson(trigger.Variables), propertyName, out var range))
        {
            setSelectedLineRange(range.Start, range.End);
        }
        else
        {
            setSelectedLineRange(1, 1);
            propertyJson = @$"{{" + Environment.NewLine + propertyJson;
        }
        ReplaceText(propertyJson);
        XApiPopupOpen = false;
    }

    private void OnInsertVerb(object verb)
    {
        // The verb argument is cast to XApiVerb. Its id comes from XApiHelper.GetUri and its en-US
        // display is the verb's string form. The trailing comma separates the property from the
        // one that follows.
        SetProperty("verb", $@"  ""verb"": {{
    ""id"": ""{XApiHelper.GetUri((XApiVerb)verb)}"",
    ""display"": {{
      ""en-US"": ""{verb}""
    }}
  }},");
    }

    private void OnInsertObject()
    {
        // The object template uses only % placeholders for the title, activity id and slide id. No
        // trigger data is read here.
        SetProperty("object", $@"  ""object"": {{
    ""objectType"": ""Activity"",
    ""definition"": {{
      ""name"": {{
        ""en-US"": ""%Project.SlideTitle%""
      }}
    }},
    ""id"": ""%Project.ActivityId%/%Slide.Id%""
  }},");
    }

    private void OnInsertResult()
    {
        // The result template fills duration from the %Slide.ElapsedTime% placeholder.
        SetProperty("result", $@"  ""result"": {{
    ""duration"": ""%Slide.ElapsedTime%""
  }},");
    }

    private void OnReset()
    {
        //reset to default
        var result = MessageBoxEx.Show(Resources.ResetToDefaultXApi, Resources.xApiStatementEditor, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, new[] { Resources.Reset, Resources.Cancel });
        // The editor changes only when the user confirms. The default text is rebuilt from the
        // trigger's XApiStatementData, its slide and its legacy trigger.
        if (result == DialogResult.OK)
        {
            var newEditorText = XApiHelper.GetJsonFromXApiStatementData(this.trigger.Data.XApiStatementData, this.trigger.Slide?.LegacySlide, this.trigger.LegacyTrigger, false, true);
            setEditorText(new XApiJsonTemplate(newEditorText).TryPrettify());
        }
    }

    /// <summary>
    /// Every insertion goes through here and replaces whatever is currently selected in the editor.
    /// </summary>
    private void ReplaceText(string replaceText)
    {
        setSelectedText(replaceText);
    }

    private bool Validate()
    {
        var text = getEditorText();

        // Null or empty text is refused with a warning before any parsing.
        if (string.IsNullOrEmpty(text))
        {
            MessageBoxEx.Show(Resources.EmptyXApiStatementMessage, Resources.InvalidXApiStatement, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        XApiJsonTemplate jsonTemplate = new(text);

        // A statement that does not parse is rejected outright and the error text is shown.
        if (!jsonTemplate.IsValidStatementJson(validateObject: false, trigger.Variables, out var ex))
        {
            MessageBoxEx.Show(ex, Resources.InvalidXApiStatement, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // The second check also asks for the verb and object; if that fails, the author may still
        // keep the text with Use or go back with Edit.
        if (jsonTemplate.IsValidStatementJson(validateObject: true, trigger.Variables, out var notPrettify))
        {
            return true;
        }

        var result = MessageBoxEx.Show(notPrettify, Resources.InvalidXApiStatement, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, new[] { Resources.Use, Resources.Edit });

        return result == DialogResult.OK; // Only return false if edit
    }

    #endregion Logic

    #region Inherit Members

    /// <summary>
    /// The chosen option, if any, is selected first. The variables popup is then closed in every
    /// case.
    /// </summary>
    public override void Commit(ITriggerOption selectedItem, NavigationDirection navigationDirection)
    {
        if (selectedItem is not null)
        {
            selectedItem.Select();
        }

        VariablesPopupOpen = false;
    }

    /// <summary>
    /// Returns the same option set that was built in the constructor, with no extra filtering.
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetAvailableOptions() => options;

    #endregion Inherit Members
}
