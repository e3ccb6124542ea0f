/*
 * One extended-time entry: a guid key mapped to a hidden flag, exposed as a key-value pair through
 * Key and Value.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("extTm")]
    public sealed class ExtendedTimeModel : ModelLeafElement, IModelKeyValuePair<Guid, bool>
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ExtendedTimeModel>(deep);
        }

        [Schema("id")]
        public GuidValue Guid { get; set; } = System.Guid.NewGuid();

        /// <summary>
        /// Key and Value are views over Guid and Hidden. Writing either one writes the stored
        /// field, converting between Guid and GuidValue or between bool and BooleanValue.
        /// </summary>
        public Guid Key
        {
            get { return Guid; }
            set { Guid = value; }
        }

        [Schema("val")]
        public BooleanValue Hidden { get; set; } = false;

        public bool Value
        {
            get { return Hidden; }
            set { Hidden = value; }
        }
    }
}
