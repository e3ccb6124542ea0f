/*
 * A typed list of IPublishTarget items built on CollectionBase, whose members cast to and from the
 * interface. The publish dialog reads targets from it and uses IndexOf to turn the selected tab
 * into ActiveTargetIndex.
 */
using System;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
	public class TargetCollection : CollectionBase
	{
		#region Constructors (1) 

		public TargetCollection()
		{
		}

		#endregion Constructors 

		#region Properties (1)

		public IPublishTarget this[int index]
		{
			get
			{
				return (IPublishTarget) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion Properties 

		#region Methods (7) 

		public int Add(IPublishTarget target)
		{
			return List.Add(target);
		}

		public bool Contains(IPublishTarget target)
		{
			return List.Contains(target);
		}

		public void CopyTo(IPublishTarget[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns -1 when the target is not in the list, which makes SetActiveTab fall back to its
		/// first tab.
		/// </summary>
		public int IndexOf(IPublishTarget target)
		{
			return List.IndexOf(target);
		}

		public void Insert(int index, IPublishTarget target)
		{
			List.Insert(index, target);
		}

		public void Remove(IPublishTarget target)
		{
			List.Remove(target);
		}

		#endregion Methods 
	}
}
