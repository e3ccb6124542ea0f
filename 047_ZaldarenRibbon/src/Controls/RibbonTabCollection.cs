using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Ribbon.Controls
{
	/// <summary>
	/// The tabs of a ribbon: a view of its child controls, in their order.
	/// </summary>
	public class RibbonTabCollection : IEnumerable<RibbonTab>
	{
		private readonly Ribbon ribbon;

		internal RibbonTabCollection(Ribbon ribbon)
		{
			this.ribbon = ribbon;
		}

		public int Count
		{
			get { return ribbon.Controls.Count; }
		}

		public RibbonTab this[int index]
		{
			get { return (RibbonTab)ribbon.Controls[index]; }
		}

		public void Add(RibbonTab tab)
		{
			ribbon.Controls.Add(tab);
		}

		public void Remove(RibbonTab tab)
		{
			ribbon.Controls.Remove(tab);
		}

		public bool Contains(RibbonTab tab)
		{
			return ribbon.Controls.Contains(tab);
		}

		public int IndexOf(RibbonTab tab)
		{
			return ribbon.Controls.IndexOf(tab);
		}

		public IEnumerator<RibbonTab> GetEnumerator()
		{
			foreach (RibbonTab tab in ribbon.Controls)
			{
				yield return tab;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
