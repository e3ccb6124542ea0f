/*
 * Guid list model named "stateLst"; beyond GuidListModel it only adds two constructors, a
 * List<Guid> conversion and a typed clone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("stateLst")]
    public sealed class StatesObjectGuidsModel : GuidListModel
    {
        public StatesObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public StatesObjectGuidsModel()
        {
        }

        /// <summary>
        /// Lets ShapeModel.StatesObjectGuids take a plain List&lt;Guid&gt;; a null list is still
        /// wrapped in a new model.
        /// </summary>
        public static implicit operator StatesObjectGuidsModel(List<Guid> value)
        {
            return new StatesObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<StatesObjectGuidsModel>(deep);
        }
    }
}
