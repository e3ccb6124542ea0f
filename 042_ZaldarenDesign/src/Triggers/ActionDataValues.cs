using System;
using System.Reflection;

namespace Zaldaren.Design.Triggers
{
    public sealed class ActionDataValues
    {
        /// <summary>
        /// This is to get the ActionDataAttribute Data whether is Open Actions, has Window etc
        /// </summary>
        public static ActionDataAttribute[] GetUiSettings(Action action)
        {
            // Get the type and fields of FieldInfo.
            FieldInfo finfo = action.GetType().GetField(action.ToString());

            // Return null if no information is found.
            if (finfo == null)
                return null;

            // Get the ActionDataAttribute custom attributes.
            object[] attr = finfo.GetCustomAttributes(typeof(ActionDataAttribute), false);
            // The cast holds because GetCustomAttributes with an attribute type returns an array
            // of that type; it is empty when the field has no ActionDataAttribute.
            return (ActionDataAttribute[])attr;
        }
    }
}
