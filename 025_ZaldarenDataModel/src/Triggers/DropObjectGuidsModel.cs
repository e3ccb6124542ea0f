/*
 * Guid list model named "dropLst"; beyond GuidListModel it only adds two constructors, a
 * List<Guid> conversion and a typed clone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("dropLst")]
    public sealed class DropObjectGuidsModel : GuidListModel
    {
        public DropObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public DropObjectGuidsModel()
        {
        }

        /// <summary>
        /// Lets ShapeModel.DropObjectGuids take a plain List&lt;Guid&gt;; a null list is still
        /// wrapped in a new model.
        /// </summary>
        public static implicit operator DropObjectGuidsModel(List<Guid> value)
        {
            return new DropObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<DropObjectGuidsModel>(deep);
        }
    }
}
