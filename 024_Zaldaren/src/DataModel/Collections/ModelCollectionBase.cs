/*
 * Adds no behaviour to ModelList. It only passes the parameterless, model-based and serialization
 * constructors through for derived collection classes.
 */
using System.Runtime.Serialization;

namespace Zaldaren.DataModel.Collections
{
    public abstract class ModelCollectionBase<TModel, TChildModel, TChildClass> : ModelList<TModel, TChildModel, TChildClass>
        where TModel : ModelCompositeElement, new()
        where TChildModel : ModelElement, new()
        where TChildClass : class
    {
        protected ModelCollectionBase()
        {
        }

        protected ModelCollectionBase(TModel model) : base(model)
        {
        }

        protected ModelCollectionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
