/*
 * Guid list model named "intersectLst"; beyond GuidListModel it only adds two constructors, a
 * List<Guid> conversion and a typed clone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("intersectLst")]
    public sealed class IntersectObjectGuidsModel : GuidListModel
    {
        public IntersectObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public IntersectObjectGuidsModel()
        {
        }

        /// <summary>
        /// Lets ShapeModel.IntersectObjectGuids take a plain List&lt;Guid&gt;; a null list is still
        /// wrapped in a new model.
        /// </summary>
        public static implicit operator IntersectObjectGuidsModel(List<Guid> value)
        {
            return new IntersectObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<IntersectObjectGuidsModel>(deep);
        }
    }
}
