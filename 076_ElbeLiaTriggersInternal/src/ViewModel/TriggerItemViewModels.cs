using Zaldaren.Design.Triggers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Triggers.Internal.View;
using Zaldaren.Windows;
using Cursor = System.Windows.Forms.Cursor;
using FontStyle = ElbeLia.Triggers.Internal.ViewModel.FontStyle;
using System.Collections.ObjectModel;
using Action = System.Action;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// View state for a block that can be edited inline.
    /// </summary>
    internal interface IEditableBlockViewModel : INotifyPropertyChanged
    {
        bool IsEditing { get; set; }
        bool Enabled { get; }
        string ToolTip { get; }
        IEditableBlock Block { get; }
        bool HasBackground { get; }
        bool IsFocused { get; set; }
    }

    internal interface IStyledBlock : IBlock
    {
        FontStyle FontStyle { get; }
    }

    /// <summary>
    /// A block the user can edit, whose editor is chosen by EditorType.
    /// </summary>
    internal interface IEditableBlock : IStyledBlock
    {
        /// <summary>
        /// Gets the <see cref="EditorType"/> of this data.
        /// </summary>
        EditorType EditorType { get; }

        /// <summary>
        /// Gets whether this item has any modifiable options as dertermined by various states.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets whether the user can customize how to configure this block. Includes the Enabled and has CustomData properties.
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// Gets whether this block represents an assigned value, specifically for placeholders.
        /// </summary>
        bool IsAssigned { get; }

        /// <summary>
        /// Extra line actions shown alongside this block.
        /// </summary>
        IEnumerable<ILineAction> Actions { get; }
    }

    /// <summary>
    /// A block edited with a combo box of options.
    /// </summary>
    internal interface IComboBoxBlock : IEditableBlock
    {
        IEnumerable<ITriggerOption> Options { get; }
        IEnumerable<ITriggerOption> GroupedOptions { get; }

        /// <summary>
        /// Gets whether the control can allow the selection to control other dependent controls, such as multiple-dimensional combo boxes.
        /// </summary>
        bool MultipleSelection { get; }

        /// <summary>
        /// When true, CustomText may hold a value that is not one of the options.
        /// </summary>
        bool AllowCustomText { get; }
        string CustomText { get; set; }
        
        void OptionHighlighted(ITriggerOption option);
        void Closed();
        /// <summary>
        /// Returns the action that applies the custom text as the selection.
        /// </summary>
        Action GetSelectCustomAction();
    }

    /// <summary>
    /// Options grouped under category names for display.
    /// </summary>
    internal interface ICategorizedOptions : IComboBoxBlock
    {
        IReadOnlyDictionary<string, IList<ITriggerOption>> CategorizedOptions { get; }
    }

    internal interface ICustomTextCategorizedOptions : ICategorizedOptions
    {
        /// <summary>
        /// True when the custom text, rather than an option, is the current value.
        /// </summary>
        bool CustomTextApplied { get; }
    }

    /// <summary>
    /// A block that adds an Else branch trigger, with an optional initializer.
    /// </summary>
    internal interface ICreateElseActionBlock : IEditableBlock
    {
        void CreateElseTrigger(ITriggerInitializer triggerInitializer = null);
    }

    internal interface IJavaScriptBlock : IEditableBlock
    {
        void Edit();
    }

    /// <summary>
    /// A text block whose Value is checked through IsValid.
    /// </summary>
    internal interface ITextEntryBlock : IBlock
    {
        bool IsValid { get; }
        string Value { get; set; }
    }

    internal interface ITimeUnitBlock
    {
        TimeUnit TimeUnit { get; }
    }

    /// <summary>
    /// Limits and step used by the numeric editor.
    /// </summary>
    internal interface INumericEditor
    {
        int DecimalPlaces { get; }
        double Increment { get; }
        double Minimum { get; }
        double Maximum { get; }
    }

    /// <summary>
    /// Commit takes a direction so the next editable field can receive focus.
    /// </summary>
    internal interface IBlockEditorViewModel
    {
        void Commit(NavigationDirection navigationDirection);
        /// <summary>
        /// Moves editing in the given direction and returns whether an editor stays active.
        /// </summary>
        bool UpdateEditing(NavigationDirection navigationDirection);
        void Cancel();
    }

    internal interface ILineAction : INotifyPropertyChanged
    {
        ICommand Command { get; }
        string ToolTip { get; }
        string ResourceKey { get; }
    }

    /// <summary>
    /// One line of blocks in a trigger, indented by its level.
    /// </summary>
    internal interface ILineItem
    {
        int IndentationLevel { get; }
        IEnumerable<IBlock> Blocks { get; }
    }

    /// <summary>
    /// A line that shows one condition, which can be removed or duplicated.
    /// </summary>
    internal interface IConditionLineItem : ILineItem
    {
        IConditionItem Condition { get; }
        void RemoveCondition();
        void Duplicate();
    }

    internal interface ILineItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This is a float, unlike ILineItem's int level, so it can be scaled for layout.
        /// </summary>
        float IndentationLevel { get; }
        ObservableCollection<BlockViewModel> Blocks { get; }
        ObservableCollection<ILineAction> Actions { get; }
    }

    /// <summary>
    /// An option that can be checked alongside others in a multi-select list.
    /// </summary>
    internal interface IMultiSelectTriggerOption : ITriggerOption
    {
        bool IsChecked { get; set; }
        void Deselect();
    }

    /// <summary>
    /// Identifies the shape to highlight while this option is hovered or shown.
    /// </summary>
    internal interface IHighlightShapeTriggerOption
    {
        Guid HighlightShapeGuid { get; }
    }

    internal enum AssignmentType
    {
        Value,
        Variable,
        Random
    }

    /// <summary>
    /// Identifies a block's role within a trigger line.
    /// </summary>
    internal enum BlockType
    {
        Normal,
        Action,
        AdjustVariableAction,
        Animation,
        AssignmentOperator,
        AssignmentOperatorAndAction,
        AssignmentType,
        AssignmentValue,
        CompleteCourseStatus,
        ComparisonType,
        Condition,
        ConditionType,
        EmphasisAnimation,
        EmphasizeShape,
        Event,
        KeypressSourceObject,
        LeftOperand,
        LowerBound,
        RightOperand,
        Shape,
        SeekPlayback,
        SeekTime,
        SeekTimeMin,
        SeekTimeSec,
        SeekTimeType,
        SeekType,
        SetFocusShape,
        Source,
        State,
        StateAssignmentOperator,
        StateAssignmentOperatorAndAction,
        StateInclude,
        StatesAreNot,
        Target,
        TargetPath,
        TargetState,
        Time,
        TimeMin,
        TimeSec,
        TimeType,
        TriggerName,
        UpperBound,
        WizardMultipleSource,
        XApiAdvanced,
        XApiVerb
    }

    internal enum EditorType
    {
        ComboBox,
        Numeric,
        String,
        Key,
        Url,
        JavaScript,
        Time,
        XApi,
        Else
    }

    /// <summary>
    /// Describes the <see cref="System.Drawing.FontStyle"/> to use to paint the data.
    /// </summary>
    internal enum FontStyle
    {
        Normal,
        Italic,
        Bold,
        Link
    }

    /// <summary>
    /// Groups a slide's triggers for the panel.
    /// </summary>
    internal interface IGrouper
    {
        /// <summary>
        /// Performs a categorization of the specified <see cref="ISlide"/>.
        /// </summary>
        GroupResult Group(ISlide slideBase);
    }

    /// <summary>
    /// Wraps a design slide in the view model ISlide.
    /// </summary>
    internal interface ISlideWrapperService
    {
        ISlide Get(ISlideBase slideBase);
    }

    /// <summary>
    /// The display text and colors used to paint one block in either normal or selected state.
    /// </summary>
    public interface IBlock
    {
        string DisplayText { get; }
        Cursor Cursor { get; }
        Color Color { get; }
        Color ColorSelected { get; }
        Color BackColor { get; }
        Color BackSelectedColor { get; }
        Color BorderColor { get; }
        Color BorderSelectedColor { get; }
        bool BorderIsDashed { get; }
        string Tooltip { get; }
    }

    /// <summary>
    /// Editable data for one trigger condition, wrapping the legacy condition item.
    /// </summary>
    public interface IConditionItem
    {
        string Description { get; }

        string BoolValue { get; set; }

        /// <summary>
        /// Gets/Sets the name of the state to check for/against.
        /// </summary>
        string ShapeStateName { get; set; }
        string ShapeStateLocalName { get; }

        /// <summary>
        /// Gets/Sets the first value name, which will be either a numeric variable, string value, etc.
        /// </summary>
        string Value1 { get; set; }

        /// <summary>
        /// Gets/Sets the second value to compare against, which will be either a numeric variable, string value, etc.
        /// </summary>
        string Value2 { get; set; }

        /// <summary>
        /// Numeric forms of the two values for numeric comparisons.
        /// </summary>
        double FloatValue1 { get; set; }
        double FloatValue2 { get; set; }
        ITriggerConditionItem LegacyConditionItem { get; }

        /// <summary>
        /// Gets/Sets the shape instance used in this condition.
        /// </summary>
        Guid ShapeGuid { get; set; }

        Guid VariableGuid { get; set; }
        Guid Variable2Guid { get; set; }
        TriggerConditionDataType TriggerConditionDataType { get; set; }
        /// <summary>
        /// Used for lightbox-related conditions.
        /// </summary>
        bool LightBoxed { get; set; }
        Operators Operator { get; set; }
        Operators ShapeStateOperator { get; set; }
        bool UsingVariable { get; }
        TriggerANDOR AndOr { get; set; }
        Zaldaren.Model.IHistoryData HistoryData { get; }
    }
}
