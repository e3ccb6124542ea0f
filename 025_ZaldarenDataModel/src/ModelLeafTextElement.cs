/*
 * Leaf element whose content is a single text string. Reading stores the element's Value, writing
 * sets it back, and copying and cloning carry the text along with the attributes.
 */
using Zaldaren.DataModel.Properties;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public abstract class ModelLeafTextElement : ModelLeafElement
    {
        protected ModelLeafTextElement()
        {
        }

        protected ModelLeafTextElement(XElement element) : base(element)
        {
        }

        public virtual string Text { get; set; } = string.Empty;

        public override void RemoveAllChildren()
        {
            base.RemoveAllChildren();
            this.Text = string.Empty;
        }

        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context)
        {
            this.LoadAttributes(element);
            // XElement.Value joins the text of all descendant nodes, so nested markup is flattened
            // into Text.
            this.Text = element.Value;
        }

        public override void CopyFrom(XElement element)
        {
            this.LoadAttributes(element);
            this.Text = element.Value;
        }

        public override void CopyFrom(ModelElement element)
        {
            this.LoadAttributes(element);
            // Text is copied only from another text element; any other source gives attributes
            // only.
            if (element is ModelLeafTextElement textElement)
            {
                this.Text = textElement.Text;
            }
        }

        public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
        {
            // A null Text writes an empty element value.
            element.Value = this.Text ?? string.Empty;
        }

        protected override T CloneModel<T>(bool deep) 
        {
            var result = base.CloneModel<T>(deep);
            // Text is copied whether or not the clone is deep.
            if (result is ModelLeafTextElement q)
            {
                q.Text = this.Text;
            }

            return result;
        }

        /// <summary>
        /// A null element converts to null instead of throwing.
        /// </summary>
        public static implicit operator string(ModelLeafTextElement value) => value?.Text;
    }
}
