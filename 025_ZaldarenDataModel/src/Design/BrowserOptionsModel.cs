/*
 * Holds browser window options: three enum attributes for action, controls and window size, plus
 * one custom window size child element. The constructor seeds that child from the shared trigger
 * defaults. IsEmpty is true only when every field still matches those same starting values.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design;

[Schema("browserOptions")]
[ChildElementInfo(typeof(CustomWindowSizeModel))]
public sealed class BrowserOptionsModel : ModelCompositeElement
{

    [Schema("action")]
    public EnumValue<BrowserWindowType> Action { get; set; } = BrowserWindowType.New;

    [Schema("ctrls")]
    public EnumValue<BrowserControls> BrowserControls { get; set; } = Enums.BrowserControls.Default;

    [Schema("wndSz")]
    public EnumValue<BrowserWindowSize> WindowSize { get; set; } = Enums.BrowserWindowSize.Default;

    public CustomWindowSizeModel CustomWindowSize
    {
        get => GetElement<CustomWindowSizeModel>();
        set => SetElement(value);
    }

    public BrowserOptionsModel()
    {
        CustomWindowSize = Triggers.TriggerDataModel.Defaults.Other.BrowserOptions.CustomWindowSize;
    }
    /// <summary>
    /// The custom size is compared with ==, so whether this matches by value or by reference
    /// depends on the equality defined for CustomWindowSizeModel.
    /// </summary>
    public bool IsEmpty => Action == BrowserWindowType.New &&
                           BrowserControls == Enums.BrowserControls.Default &&
                           WindowSize == Enums.BrowserWindowSize.Default &&
                           CustomWindowSize == Triggers.TriggerDataModel.Defaults.Other.BrowserOptions.CustomWindowSize;

    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<BrowserOptionsModel>(deep);
    }
}
