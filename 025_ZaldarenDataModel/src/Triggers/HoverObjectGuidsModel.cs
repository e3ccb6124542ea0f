/*
 * Guid list model named "hoverLst"; beyond GuidListModel it only adds two constructors, a
 * List<Guid> conversion and a typed clone.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("hoverLst")]
    public sealed class HoverObjectGuidsModel : GuidListModel
    {
        public HoverObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public HoverObjectGuidsModel()
        {
        }

        /// <summary>
        /// Lets ShapeModel.HoverObjectGuids take a plain List&lt;Guid&gt;; a null list still
        /// becomes a new model.
        /// </summary>
        public static implicit operator HoverObjectGuidsModel(List<Guid> value)
        {
            return new HoverObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<HoverObjectGuidsModel>(deep);
        }
    }
}
