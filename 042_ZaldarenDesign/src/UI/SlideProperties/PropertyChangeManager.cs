using System;
using System.Collections;

namespace Zaldaren.Design.UI.SlideProperties
{
    /// <summary>
    /// Summary description for PropertyChangeManager.
    /// </summary>

    public sealed class PropertyChangeManager : CollectionBase
    {
        #region Class Members

        public PropertyChange this[int index]
        {
            get
            {
                return (PropertyChange)List[index];
            }

            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Add
        /// Add value and Index to the collection
        /// </summary>
        public int Add( string PropertyName, object PropertyVal, int Index )
        {
            // When the name already exists, this overwrites both the value and the index of the
            // existing entry.
            int id = Add( PropertyName, PropertyVal );
            var pc = (PropertyChange)List[id];
            pc.Index = Index;

            return id;
        }

        /// <summary>
        /// Add
        /// Add value to the collection
        /// </summary>
        public int Add( string PropertyName, object PropertyVal )
        {
            // Names are matched ignoring case, so "Width" and "width" update the same entry
            // instead of adding a second one.
            int id = FindPropertyIndexByName( PropertyName );
            if (id == -1)
            {
                var pc = new PropertyChange( PropertyName, PropertyVal );
                return Add( pc );
            }

            var item = (PropertyChange)List[id];
            item.Value = PropertyVal;

            return id;
        }


        /// <summary>
        /// The FindPropertyIndexByName method uses a linear search to
        /// locate a property by its name and returns the item's index.
        /// </summary>
        private int FindPropertyIndexByName( string PropName )
        {
            for ( int Idx = 0; Idx < List.Count; Idx++ )
                if (((PropertyChange)List[Idx]).PropertyName.Equals( PropName, StringComparison.OrdinalIgnoreCase ))
                    return Idx;
            return -1;
        }

        /// <summary>
        /// The FindPropertyByName method uses a linear search to
        /// locate a property by its name and returns the item itself
        /// </summary>
        public PropertyChange FindPropertyByName( string PropName )
        {
            for ( int Idx = 0; Idx < List.Count; Idx++ )
                if (((PropertyChange)List[Idx]).PropertyName.Equals( PropName, StringComparison.OrdinalIgnoreCase ))
                    return (PropertyChange)List[Idx];

            // Returns null when no entry matches.
            return null;
        }

        /// <summary>
        /// Add
        /// Add a new item to the lists
        /// </summary>
        public int Add( PropertyChange value )
        {
            return List.Add( value );
        }

        /// <summary>
        /// IndexOf
        /// Used to support XML Serialization. Returns the index 
        /// of a given value.
        /// </summary>
        public int IndexOf( PropertyChange value )
        {
            return List.IndexOf( value );
        }

        #endregion
    }
}
