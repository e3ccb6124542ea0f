using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView.QuestionControls;

/// <summary>
/// The row the hotspot question's choices grid shows while the question has no hotspot yet; the
/// hotspot panel counts it as no hotspot.
/// </summary>
public sealed class EmptyHotspotDisplayItem : IGridListItem
{
    public GridListItemLinkType Link
    {
        get => GridListItemLinkType.none;
        set { }
    }

    public bool Visible
    {
        get => true;
        set { }
    }

    public string ID => "EmptyHotspotDisplayItem";

    public GridListItemValues Values
    {
        get
        {
            var value = new GridListItemValue(GridListChoiceTranslator.DataIdInteractionText)
            {
                Value = Resources.AddHotspot,
                Editable = false,
                OverrideColumnDisplayType = GridListItemDisplayType.Text,
                OverrideColumns = true
            };
            return new GridListItemValues([value]);
        }
    }

    public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
    {
    }
}
