/*
 * Guid list model named "stopIntersectLst"; beyond GuidListModel it only adds two constructors, a
 * List<Guid> conversion and a typed clone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("stopIntersectLst")]
    public sealed class StopIntersectObjectGuidsModel : GuidListModel
    {
        public StopIntersectObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public StopIntersectObjectGuidsModel()
        {
        }

        /// <summary>
        /// Lets ShapeModel.StopIntersectObjectGuids take a plain List&lt;Guid&gt;; even a null list
        /// yields a new, non-null model.
        /// </summary>
        public static implicit operator StopIntersectObjectGuidsModel(List<Guid> value)
        {
            return new StopIntersectObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<StopIntersectObjectGuidsModel>(deep);
        }
    }
}
