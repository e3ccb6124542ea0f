/*
 * Describes one pending change to a named property: the property name, its new value and an index.
 * The index defaults to -1 when the two-argument constructor is used. Every field stays mutable
 * through public setters after construction.
 */
namespace Zaldaren.Design.UI.SlideProperties
{
    /// <summary>
    /// Summary description for PropertyChange.
    /// </summary>

    public sealed class PropertyChange
    {
        string propertyname = string.Empty;
        /// <summary>
        /// -1 stands for "no index given". The two-argument constructor also sets it explicitly.
        /// </summary>
        int index = -1;

        public PropertyChange( string PropName, object PropVal )
        {
            PropertyName = PropName;
            Value = PropVal;
            Index = -1;
        }

        public PropertyChange( string PropName, object PropVal, int Idx )
        {
            PropertyName = PropName;
            Value = PropVal;
            Index = Idx;
        }

        public string PropertyName
        {
            get
            {
                return propertyname;
            }
            set
            {
                propertyname = value;
            }
        }

        public object Value
        {
            get;
            set;
        }

        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
    }
}
