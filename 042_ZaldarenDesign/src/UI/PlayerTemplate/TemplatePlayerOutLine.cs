/*
 * Plain list-backed outline for template previews, filled with AddItem and emptied with Clear.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Player;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    public sealed class TemplatePlayerOutline : IPlayerOutline
    {
        public TemplatePlayerOutline()
        {
            Items = new List<IPlayerOutlineItem>();
        }

        public List<IPlayerOutlineItem> Items { get; }

        public void AddItem(IPlayerOutlineItem item)
        {
           Items.Add(item); 
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Ignores service, topLevel and constrainTo, returning the same Items list, nested items
        /// included as added.
        /// </summary>
        IList<IPlayerOutlineItem> IPlayerOutline.GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo)
        {
            return Items;
        }
    }
}
