using System;
using System.Collections;
using Zaldaren.Resources;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Collection of SideBarGroup objects that belong to a set SideBar object.
	/// </summary>
	public class SideBarGroupList : System.Collections.CollectionBase
	{
        /// <summary>
        /// Adding a group already in the list changes nothing and returns its existing index.
        /// </summary>
        public int Add(SideBarGroup group)
		{
			// check to see if this object is already owned
			if (List.Contains(group))
				return IndexOf(group);
			// add the object
			return List.Add(group);
		}
        /// <summary>
        /// Insert skips duplicates without any signal, so the index may not hold the given group
        /// afterwards.
        /// </summary>
        public void Insert(int index, SideBarGroup group)
		{
			// check to see if this object is already owned
			if (!List.Contains(group))
				// insert the object
				List.Insert(index, group);
		}
        public void Remove(SideBarGroup group)
		{
			List.Remove(group);
		}
        public SideBarGroup this[int index]
		{
			get { return (SideBarGroup)List[index]; }
            // The set accessor goes through the base collection's set notification, not
            // OnInsertComplete, so the new group's SideBar is assigned here.
            set
            {
                // check to see if this object is already owned
                if (!List.Contains(value))
                {
                    List[index] = value;
                    value.SideBar = sidebar;
                }
            }
		}
        public int IndexOf(SideBarGroup group)
		{
            return List.IndexOf(group);
		}
		public bool Contains(SideBarGroup group)
		{
			return List.Contains(group);
		}
		public void CopyTo(SideBarGroup[] array, int index)
		{
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Every insert path ends here, so assigning the owner hooks the group to this side bar. A
		/// null value would throw here.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// call base class
			base.OnInsertComplete (index, value);
			// cast to group
			SideBarGroup group = value as SideBarGroup;
			// hook up sidebar
			group.SideBar = sidebar;			
		}

		// initialize the object with the sidebar
		public SideBarGroupList(SideBar sideBar)
		{
			sidebar = sideBar;			
		}

		/// <summary>
		/// Stores the sidebar object that owns the SideBarGroup list.
		/// </summary>
		private SideBar sidebar;
	}
}
