using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes.Simple.Callouts
{
    /// <summary>
    /// Base of the cloud, oval and rectangular callouts, which keep whether their text has a shadow by default.
    /// </summary>
    public abstract class CalloutSpecialBaseShapeModel : CalloutBaseShapeModel
    {
        [SchemaAttribute("defTxtShdw")]
        public EnumBooleanValue DefaultTextShadow { get; set; } = false;
    }
}
