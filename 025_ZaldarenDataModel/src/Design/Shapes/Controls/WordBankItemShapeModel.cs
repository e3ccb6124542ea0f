/*
 * Button-base shape registered as wordBankItem; besides cloning as its own type it adds only an
 * edit flag, default false.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[Schema("wordBankItem")]
public class WordBankItemShapeModel : ButtonBaseShapeModel
{
    protected override ModelElement CloneModel(bool deep) => CloneModel<WordBankItemShapeModel>(deep);

    /// <summary>
    /// IsEditable
    /// </summary>
    [Schema("edit")]
    public BooleanValue IsEditable { get; set; } = false;
}
