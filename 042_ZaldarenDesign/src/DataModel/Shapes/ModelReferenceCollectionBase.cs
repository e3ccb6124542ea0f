/*
 * Abstract collection base over a composite model; when written to XML, it chooses between the
 * base writer and a legacy writer depending on its items.
 */
using System.Linq;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using System;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    public abstract class ModelReferenceCollectionBase<TModel, TChildModel, TChildClass> : ModelCollectionBase<TModel, TChildModel, TChildClass>
        where TModel : ModelCompositeElement,new()
        where TChildModel : ModelElement, new()
        where TChildClass : class
    {
        protected ModelReferenceCollectionBase()
        {

        }

        protected ModelReferenceCollectionBase(TModel model)
            : base(model)
        {
        }

        protected ModelReferenceCollectionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// If even one item does not implement IModelElementProvider, the whole collection goes
        /// through LegacyCreateXElement. The base writer runs only when every item provides its own
        /// model element, which includes an empty collection.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            // ReSharper disable once RedundantNameQualifier
            if (this.AsReadOnly().Any(item => !(item is global::Zaldaren.DataModel.IModelElementProvider)))
            {
                return LegacyCreateXElement(writer, name);
            }
            else
            {
                return base.CreateXElement(writer, name);
            }
        }
    }
}
