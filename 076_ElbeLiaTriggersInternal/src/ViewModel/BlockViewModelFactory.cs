using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Makes the view model of a block from what the block is: text entry, JavaScript, xAPI
/// statement, Else, multiple options, any other editable block, or a block that is only shown.
/// </summary>
internal sealed class BlockViewModelFactory
{
    private readonly TextEntryBlockViewModel.Factory textEntryFactory;
    private readonly VisibleBlockViewModel.Factory visibleFactory;
    private readonly EditableBlockViewModel.Factory editableFactory;
    private readonly JavaScriptBlockViewModel.Factory javaScriptFactory;
    private readonly XApiAdvancedBlockViewModel.Factory xApiAdvancedFactory;
    private readonly CreateElseActionBlockViewModel.Factory createElseFactory;
    private readonly MultipleOptionBlockViewModel.Factory multipleOptionFactory;
    private readonly LineCreateViewModel.Factory lineCreateFactory;
    private readonly ConditionCreateViewModel.Factory conditionCreateFactory;
    private readonly MultipleOptionLineCreateViewModel.Factory multipleOptionLineCreateFactory;

    public BlockViewModelFactory(
        TextEntryBlockViewModel.Factory textEntryFactory,
        VisibleBlockViewModel.Factory visibleFactory,
        EditableBlockViewModel.Factory editableFactory,
        JavaScriptBlockViewModel.Factory javaScriptFactory,
        XApiAdvancedBlockViewModel.Factory xApiAdvancedFactory,
        CreateElseActionBlockViewModel.Factory createElseFactory,
        MultipleOptionBlockViewModel.Factory multipleOptionFactory,
        LineCreateViewModel.Factory lineCreateFactory,
        ConditionCreateViewModel.Factory conditionCreateFactory,
        MultipleOptionLineCreateViewModel.Factory multipleOptionLineCreateFactory)
    {
        this.textEntryFactory = textEntryFactory;
        this.visibleFactory = visibleFactory;
        this.editableFactory = editableFactory;
        this.javaScriptFactory = javaScriptFactory;
        this.xApiAdvancedFactory = xApiAdvancedFactory;
        this.createElseFactory = createElseFactory;
        this.multipleOptionFactory = multipleOptionFactory;
        this.lineCreateFactory = lineCreateFactory;
        this.conditionCreateFactory = conditionCreateFactory;
        this.multipleOptionLineCreateFactory = multipleOptionLineCreateFactory;
    }

    public BlockViewModel Create(IBlock block)
    {
        switch (block)
        {
            case ITextEntryBlock textEntryBlock:
                return textEntryFactory(textEntryBlock);
            case IEditableBlock { EditorType: EditorType.JavaScript } and IJavaScriptBlock javaScriptBlock:
                return javaScriptFactory(javaScriptBlock);
            case IEditableBlock { EditorType: EditorType.XApi } and IXApiAdvancedBlock xApiAdvancedBlock:
                return xApiAdvancedFactory(xApiAdvancedBlock);
            case IEditableBlock { EditorType: EditorType.Else } and ICreateElseActionBlock createElseActionBlock:
                return createElseFactory(createElseActionBlock);
            case IWizardMultipleOptionBlock multipleOptionBlock:
                return multipleOptionFactory(multipleOptionBlock);
            case IEditableBlock editableBlock:
                return editableFactory(editableBlock);
            default:
                return visibleFactory(block);
        }
    }

    /// <summary>
    /// The placeholder that starts a new line (a condition, an option or an Else branch).
    /// </summary>
    public BlockViewModel CreateLineCreateViewModel(string createText, IEditableBlock createBlock)
    {
        switch (createBlock)
        {
            case ConditionTypeBlock conditionTypeBlock:
                return conditionCreateFactory(createText, conditionTypeBlock);
            case IWizardMultipleOptionBlock multipleOptionBlock:
                return multipleOptionLineCreateFactory(createText, multipleOptionBlock, false);
            default:
                return lineCreateFactory(createText, createBlock, false);
        }
    }
}
