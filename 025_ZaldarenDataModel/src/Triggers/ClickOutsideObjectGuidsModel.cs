/*
 * Guid list model named "clickLst"; beyond GuidListModel it only adds two constructors, a
 * conversion from List<Guid> and a clone typed to this class.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Triggers
{
    [Schema("clickLst")]
    public sealed class ClickOutsideObjectGuidsModel : GuidListModel
    {
        public ClickOutsideObjectGuidsModel(List<Guid> value)
            : base(value)
        {
        }

        public ClickOutsideObjectGuidsModel()
        {
        }

        /// <summary>
        /// Converting always wraps the list in a new model, so even a null list gives a non-null
        /// model.
        /// </summary>
        public static implicit operator ClickOutsideObjectGuidsModel(List<Guid> value)
        {
            return new ClickOutsideObjectGuidsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return base.CloneModel<ClickOutsideObjectGuidsModel>(deep);
        }
    }
}
