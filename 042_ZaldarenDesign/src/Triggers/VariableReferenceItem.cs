/*
 * Records one place where a variable is referenced: the variable's Guid, the referencing object's
 * Guid, name and instance, and optionally a property name. As a list-view row it shows
 * RefObjectName as its name, an empty value and a UseCount of -1. Every property is set only by
 * the constructors.
 */
using System;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Design.Triggers
{
    public sealed class VariableReferenceItem : IVListViewItem
    {
        /// <summary>
        /// The property name defaults to an empty string.
        /// </summary>
        public VariableReferenceItem(Guid variableguid, Guid refObjectGuid, string refObjectName, object Object)
            : this(variableguid, refObjectGuid, refObjectName, Object,string.Empty)
        {
        }

        public VariableReferenceItem(Guid variableguid, Guid refObjectGuid, string refObjectName, object Object, string propertyName)
        {
            VariableGuid = variableguid;
            RefObjectGuid = refObjectGuid;
            RefObjectName = refObjectName;
            this.Object = Object;
            this.PropertyName = propertyName;
        }

        public object Object { get; private set; }
     
        public Guid VariableGuid { get; private set; }

        public string PropertyName { get; private set; }

        public string RefObjectName { get; private set; }

        public Guid RefObjectGuid { get; private set; }

        string IVListViewItem.Name => RefObjectName;

        string IVListViewItem.Value => string.Empty;

        int IVListViewItem.UseCount => -1;
    }
}
