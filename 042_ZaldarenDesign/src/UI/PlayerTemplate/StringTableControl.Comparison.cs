using System.Collections.Generic;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    // The string-table comparison of StringTableControl, in its own piece so that the player's
    // string tables can use it without the control.
    public partial class StringTableControl
    {
        /// <summary>
        /// Determines whether the specified stringTable1 is the same in name and contents.
        /// </summary>
        /// <param name="stringTable1">The string table1.</param>
        /// <param name="stringTable2">The string table2.</param>
        public static bool IsEqual(IPlayerStringTable stringTable1, IPlayerStringTable stringTable2)
        {
            if (stringTable1 == null || stringTable2 == null)
            {
                return false;
            }

            if (stringTable1.Name != stringTable2.Name)
            {
                return false;
            }

            Dictionary<string, string> ids = new Dictionary<string, string>(stringTable1.Strings.Count);
            using (var enumerator = stringTable1.Strings.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // If stringTable1 has a duplicate id, the first occurrence's value is the one
                    // compared.
                    if (!ids.ContainsKey(enumerator.Current.Id))
                    {
                        ids.Add(enumerator.Current.Id, enumerator.Current.Value);
                    }
                }
            }

            foreach (IPlayerString item in stringTable2.Strings)
            {
                if (!ids.ContainsKey(item.Id))
                {
                    return false;
                }

                if (ids[item.Id] != item.Value)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
