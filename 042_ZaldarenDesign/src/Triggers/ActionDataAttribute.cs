/*
 * Attribute holding UI flags and an ActionGroup for an action. GetUiSettings reads it back by
 * finding the Action enum field whose name matches the value's ToString and returning that field's
 * ActionDataAttribute instances.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Triggers
{
    public sealed class ActionDataAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form leaves ActionGroup at its default and all flags false, so values
        /// come only from named property assignments.
        /// </summary>
        public ActionDataAttribute() { }
        /// <summary>
        /// All the leading arguments are bool, so their positional order must match exactly;
        /// navigates and custompublished are false when omitted.
        /// </summary>
        public ActionDataAttribute(bool isopen, bool haswindow, bool islist, bool hasbutton, bool issimple, bool hasvalue, ActionGroup group, bool navigates = false, bool custompublished = false)
        {
            ActionGroup = group;
            IsOpenAction = isopen;
            HasWindow = haswindow;
            IsList = islist;
            HasButton = hasbutton;
            IsSimple = issimple;
            HasVaue = hasvalue;
            Navigates = navigates;
            CustomPublishedAction = custompublished;
        }

        public ActionGroup ActionGroup { get; set; } 

        public bool IsOpenAction { get; set; }

        public bool HasWindow { get; set; }

        public bool IsList { get; set; }

        public bool HasButton { get; set; }

        public bool IsSimple { get; set; }

        public bool HasVaue { get; set; }

        public bool Navigates { get; set; }

        public bool CustomPublishedAction { get; set; }
    }
}
