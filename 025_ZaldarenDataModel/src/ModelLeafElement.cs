/*
 * Base class for elements that never have children. Attributes are read into the typed model, and
 * any other content is kept in a ModelUnknownElement that is used again when writing.
 */
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public abstract class ModelLeafElement : ModelElement
    {
        protected ModelLeafElement()
        {
        }

        protected ModelLeafElement(XElement element) : base(element)
        {
        }

        public override bool HasChildren => false;

        private ModelElement ShadowElement { get; set; }

        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            this.LoadAttributes(element);

            // IsEmpty is true only for an element with no content at all, so <x/> gets no shadow
            // element while <x>t</x> gets one. The shadow's MakeSureParsed does nothing, so it
            // keeps the XElement as given.
            if (element.IsEmpty == false)
            {
                this.ShadowElement = new ModelUnknownElement(this.LocalName) { InnerElement = element };
            }
        }

        public override void CopyFrom(XElement element)
        {
            this.ReadXElement(element);
        }

        /// <summary>
        /// Takes only attribute values from the other element, and the content stays as it is.
        /// </summary>
        public override void CopyFrom(ModelElement element)
        {
            this.LoadAttributes(element);
        }

        public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
        {
            this.ShadowElement?.AddContentTo(element, writerParticipant);
        }

        public override void RemoveAllChildren()
        {
        }

        /// <summary>
        /// Makes a new element of this element's own type; a deep clone takes the attributes.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            // Creates an instance of the runtime type, allowing a non-public parameterless
            // constructor; the shadow content is not carried over.
            var clone = (ModelLeafElement)System.Activator.CreateInstance(GetType(), true);
            if (deep)
            {
                clone.CopyAttributes(this);
            }

            clone.Participant = this.Participant;
            return clone;
        }
    }
}
