/*
 * Groups view items by runtime type, with the Type object as the group name; a null item throws.
 */
using System.ComponentModel;
using System.Globalization;

namespace ElbeLia.TeamMedia
{
    public class TypeGroupDescriptor : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, CultureInfo culture) => item.GetType();
    }
}
