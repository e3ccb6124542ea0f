/*
 * Keeps all of the library preview command's behavior and overrides only the label, which comes
 * from this program's own resources.
 */
namespace ElbeLia.Commands
{
    /// <summary>
    /// Override of zaldaren preview command.
    /// </summary>
    public sealed class PreviewCommand : Zaldaren.Design.Commands.PreviewCommand
    {
        #region Overrides

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.PreviewEntireProject;
            }
        }
        #endregion
    }
}
