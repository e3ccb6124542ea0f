/*
 * Text box that belongs to a marker and also serves as a project node and a translation text unit;
 * its marker link can be set.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Globalization;
using System.Drawing.Imaging;
using Text = System.Text;


namespace Zaldaren.Design.Shapes
{
    public interface IMarkerTextBox : ITextBox, Zaldaren.ProjectVisitor.IProjectNode, Zaldaren.Globalization.ITranslationTextUnit
    {
        #region Properties

        IMarkerShape Marker { get; set; }
        
        #endregion
    }
}
