using System.Collections;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// A list of action records, written in list order.
	/// </summary>
	public sealed class ActionRecordCollection : CollectionBase
	{
		public int Add(ActionRecord r)
		{
			return List.Add(r);
		}

		public void Insert(int i, ActionRecord r)
		{
			List.Insert(i, r);
		}

		public void Remove(ActionRecord r)
		{
			List.Remove(r);
		}

		public int IndexOf(ActionRecord r)
		{
			return List.IndexOf(r);
		}

		public ActionRecord this[int i]
		{
			get { return (ActionRecord)List[i]; }
			set { List[i] = value; }
		}
	}
}
