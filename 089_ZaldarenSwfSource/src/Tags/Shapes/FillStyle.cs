using Zaldaren.SwfSource;

namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// Autmatic FillStyle class, one of the other derived classes will be populated automatically when reading SWFs.
    /// </summary>
    public abstract class FillStyle : FillStyleBase
    {

    }
}
