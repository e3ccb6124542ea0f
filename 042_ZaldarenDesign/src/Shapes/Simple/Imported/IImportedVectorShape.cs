using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Imported
{
    /// <summary>
    /// Shape drawn from a vector path brought in from an imported file.
    /// </summary>
    public interface IImportedVectorShape:IDrawingShape
    {
        #region Public Properties              

        /// <summary>
        ///     Gets or sets the imported path.
        /// </summary>
        /// <value>The imported path.</value>
        GraphicsPath ImportedPath { get; set; }
        #endregion
    }
}
