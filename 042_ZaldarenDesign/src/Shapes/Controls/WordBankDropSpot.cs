using Zaldaren.Player;
#if DESIGN
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList;
using Zaldaren.Text;
#endif
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Resources;
#if DESIGN
using Zaldaren.Ribbon;
#endif
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public class WordBankDropSpot : ButtonBase, IWordBankDropSpotShape
{
    public const string LocalName = "wordBankDrpSpt";
    protected override XName XName => LocalName;

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        Name = Properties.Resources.WordBankDropSpot;
        Autofit = Autofit.Vertical;
    }

    protected WordBankDropSpot() { }

    public WordBankDropSpot(WordBankDropSpot other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public WordBankDropSpot(XElement xelement, IXContext context) : base(xelement, context) { }

    protected WordBankDropSpot(SerializationInfo info, StreamingContext context) : base(info, context) { }

    protected override Type LayerType => typeof(WordBankDropSpotLayer);

    public override string DefaultText => string.Empty;

    protected override StockImages TimeLayerIconType => StockImages.BooleanExpression;

    public override bool CanDelete => false;
    public override bool CanCopy => false;
    public override bool CanCut => false;

    protected override void SetTextCore(string value)
    {
          
    }

    protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
    {
        bwObjDropArea stageObject = new bwObjDropArea(DrawingTheme) {Resume = true};
        var playerColors = new Zaldaren.Design.Publish.Player.PlayerColors(ThemeColors);
        stageObject.AddColor("hover", new bwFill(playerColors.ControlHover, 90, eFillType.linear));
        AddReviewColors(stageObject);
        return stageObject;
    }

    protected override bool ExportText => false;

#if DESIGN
    protected override ShapeLayer CreateLayerInstance()
    {       
        ShapeLayer layer = base.CreateLayerInstance();
        layer.SizeHandles = Handles.Resize | Handles.ShowAlternateHandles;
        layer.Cursor = System.Windows.Forms.Cursors.Default;       
        return layer;
    }
#endif
}
