/*
 * A sealed WordBankDropSpot whose model type is fixed to WordBankDropSpotShapeModel, with a
 * parameterless constructor that creates a fresh model.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls;

using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;

[Serializable]
public sealed class WordBankDropSpot : WordBankDropSpot<WordBankDropSpotShapeModel>
{
    public WordBankDropSpot() : base(new WordBankDropSpotShapeModel())
    { }
    public WordBankDropSpot(WordBankDropSpotShapeModel model) : base(model)
    { }
    /// <summary>
    /// Private constructor used for deserialization; it passes the serialized data to the base.
    /// </summary>
    private WordBankDropSpot(SerializationInfo info, StreamingContext context) : base (info, context) { }
}
