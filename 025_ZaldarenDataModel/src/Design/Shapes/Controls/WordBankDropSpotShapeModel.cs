/*
 * Button-base shape registered as wordBankDrpSpt, adding no members of its own.
 */
namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("wordBankDrpSpt")]
public class WordBankDropSpotShapeModel : ButtonBaseShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<WordBankDropSpotShapeModel>(deep);
}
