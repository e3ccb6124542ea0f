namespace Zaldaren.Design.DataModel.Shapes.Simple.Buttons
{
    using Zaldaren;
    
    
    public abstract partial class ButtonShape<TModel> : Zaldaren.Design.Shapes.Simple.DrawingShape<TModel>, Zaldaren.Design.Shapes.Simple.Buttons.IButtonShape, Zaldaren.Design.Shapes.Simple.IDrawingShape, Zaldaren.Design.Shapes.ITextBox, Zaldaren.Design.Shapes.ITextBoxBase, Zaldaren.Design.Shapes.IShape, Zaldaren.Model.IShapeItem, Zaldaren.Collections.ICollectionItem, System.Runtime.Serialization.ISerializable, System.ICloneable, Zaldaren.Runtime.Serialization.IXSerializable, Zaldaren.Runtime.Serialization.IXElementCreator, System.Runtime.Serialization.IDeserializationCallback, System.IDisposable, Zaldaren.Model.IHistoryData, Zaldaren.Timeline.Model.ITimeCollectionItem, Zaldaren.Timeline.Model.ITimeManagerCollectionItem, Zaldaren.Model.IAssetUser, Zaldaren.Model.IAssetConsumer, Zaldaren.Globalization.ITranslationItemsProvider, Zaldaren.Design.ScoringDataProviders.IScoringDataProvider, Zaldaren.Design.IManifestFeatureData, Zaldaren.Design.Ai.IAiSubInputProvider, Zaldaren.Design.ErrorList.Issues.IIssueProviders, Zaldaren.Design.Accessibility.IAccessibilityIssueProviderSource, Zaldaren.Design.ErrorList.Issues.IIssueProvider, Zaldaren.Design.IShapeStateProvider, Zaldaren.Design.Shapes.Controls.Dials.IDialConversionMetaData
        where TModel : Zaldaren.DataModel.Design.Shapes.Simple.Buttons.ButtonShapeModel, new() {
    }
}
