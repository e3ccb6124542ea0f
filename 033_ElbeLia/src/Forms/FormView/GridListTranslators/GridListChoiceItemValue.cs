/*
 * Grid cell value for a choice row. Its combo entries are fetched from the owning translator on
 * every read, keyed by the cell's DataID, and its image follows the selected free-form shape.
 */
namespace ElbeLia.Forms.FormView.GridListTranslators
{
    using System.Drawing;

    using Zaldaren.Timeline.Model;
    using Zaldaren.Windows.Forms;


    public sealed class GridListChoiceItemValue : GridListItemValue
    {
        private readonly GridListChoiceTranslator translator;
        /// <summary>
        /// Each read asks the translator again for the entries that match this cell's DataID.
        /// </summary>
        public override object[] ComboValues
        {
            get
            {
                return translator.GetComboValues(DataID);
            }
            set
            {
                base.ComboValues = value;
            }
        }

        /// <summary>
        /// When the value is a FreeFormItemValue with a shape, the shape's timeline image is shown.
        /// Otherwise, including the "none" entry, the base image is used.
        /// </summary>
        public override Image Image
        {
            get
            {
                var freeFormItemValue = Value as FreeFormItemValue;
                if (freeFormItemValue != null)
                {
                    var shape = freeFormItemValue.Shape;
                    if (shape != null)
                    {
                        return shape.TimeLayerImage;
                    }
                }

                return base.Image;
            }
            set
            {
                base.Image = value;
            }
        }

        public GridListChoiceItemValue(GridListChoiceTranslator translator, string dataId) : base(dataId)
        {
            this.translator = translator;
        }
    }
}
