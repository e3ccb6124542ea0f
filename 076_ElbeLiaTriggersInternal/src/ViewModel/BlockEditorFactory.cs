using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Makes the inline editor of an editable block from its EditorType. JavaScript, xAPI and Else
/// blocks are edited by their own block view models and get none.
/// </summary>
internal sealed class BlockEditorFactory
{
    private readonly ComboBoxBlockEditorViewModel.Factory comboBoxFactory;
    private readonly ConditionCreateBlockEditorViewModel.Factory conditionCreateFactory;
    private readonly NumericValueBlockEditorViewModel.Factory numericFactory;
    private readonly StringValueBlockEditorViewModel.Factory stringFactory;
    private readonly UrlValueBlockEditorViewModel.Factory urlFactory;
    private readonly HotKeyBlockEditorViewModel.Factory hotKeyFactory;
    private readonly TimeValueBlockEditorViewModel.Factory timeFactory;

    public BlockEditorFactory(
        ComboBoxBlockEditorViewModel.Factory comboBoxFactory,
        ConditionCreateBlockEditorViewModel.Factory conditionCreateFactory,
        NumericValueBlockEditorViewModel.Factory numericFactory,
        StringValueBlockEditorViewModel.Factory stringFactory,
        UrlValueBlockEditorViewModel.Factory urlFactory,
        HotKeyBlockEditorViewModel.Factory hotKeyFactory,
        TimeValueBlockEditorViewModel.Factory timeFactory)
    {
        this.comboBoxFactory = comboBoxFactory;
        this.conditionCreateFactory = conditionCreateFactory;
        this.numericFactory = numericFactory;
        this.stringFactory = stringFactory;
        this.urlFactory = urlFactory;
        this.hotKeyFactory = hotKeyFactory;
        this.timeFactory = timeFactory;
    }

    public IBlockEditorViewModel Create(IEditableBlock block)
    {
        switch (block.EditorType)
        {
            case EditorType.ComboBox when block is ConditionTypeBlock conditionTypeBlock:
                return conditionCreateFactory(conditionTypeBlock);
            case EditorType.ComboBox when block is IComboBoxBlock comboBoxBlock:
                return comboBoxFactory(comboBoxBlock);
            case EditorType.Numeric when block is INumericEditorBlock numericBlock:
                return numericFactory(numericBlock);
            case EditorType.String when block is IValueBlock<string> stringBlock:
                return stringFactory(stringBlock);
            case EditorType.Url when block is IValueBlock<string> urlBlock:
                return urlFactory(urlBlock);
            case EditorType.Key when block is IValueBlock<Keys> keyBlock:
                return hotKeyFactory(keyBlock);
            case EditorType.Time when block is IValueBlock<ITargetTimeData> timeBlock:
                return timeFactory(timeBlock);
            default:
                return null;
        }
    }
}
