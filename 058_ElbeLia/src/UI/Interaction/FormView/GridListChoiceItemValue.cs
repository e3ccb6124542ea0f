/*
 * A grid list item that asks a choice translator, keyed by this item's data ID, for its combo
 * choices. When its value is a freeform item wrapping a shape, its image is that shape's time
 * layer image instead of the stored one.
 */
using Zaldaren.Windows.Forms;
using System.Drawing;
using Zaldaren.Timeline.Model;
using ElbeLia.Forms.FormView.GridListTranslators;

namespace ElbeLia.UI.Interaction.FormView
{
    public sealed class GridListChoiceItemValue : GridListItemValue
    {
        private readonly GridListChoiceTranslator translator;

        public GridListChoiceItemValue(GridListChoiceTranslator translator, string dataID)
            : base(dataID)
        {
            this.translator = translator;
        }

        /// <summary>
        /// The getter asks the translator on every read, so values passed to the setter are kept by
        /// the base class but never returned here.
        /// </summary>
        public override object[] ComboValues
        {
            get { return translator.GetComboValues(DataID); }
            set { base.ComboValues = value; }
        }

        public override Image Image
        {
            get
            {
                var freeform = Value as FreeFormItemValue;

                // A freeform value with a null shape falls through to the stored base image.
                if(freeform != null)
                {
                    var shape = freeform.Shape;
                    if (shape != null)
                        return shape.TimeLayerImage;
                }

                return base.Image;
            }
            set { base.Image = value;}
        }
    }
}
