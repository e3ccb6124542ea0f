/*
 * Lets a property grid expand a renderer property into its sub-properties, using
 * ExpandableObjectConverter's behaviour unchanged.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Zaldaren.Ribbon.Rendering
{
    internal class RibbonRendererConverter : ExpandableObjectConverter
    {
        public RibbonRendererConverter()
            : base()
        {
        }
    }
}
