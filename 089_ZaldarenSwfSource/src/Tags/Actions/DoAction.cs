/*
 * Stores the action records of an action tag: reading fills the list through reader events, and
 * writing emits each record followed by a terminating zero byte.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Actions
{
	public class DoAction : TagBase, IActionContainer
	{
		ActionRecordCollection _actions = new ActionRecordCollection();

		public DoAction() : base(TagCodes.DoAction)
		{
			this.AutoCalcLength = true;
		}
		
		/// <summary>
		/// Lets subclasses reuse the same action-list body under another tag code.
		/// </summary>
		protected DoAction(ushort code) : base(code)
		{
			this.AutoCalcLength = true;
		}
	public ActionBuilder GetActionBuilder()
	{
		return new ActionBuilder(this);
	}
		
		protected override void WriteContent(BitStreamWriter writer)
		{
			foreach(ActionRecord r in _actions)
			{
				writer.Write(r);
			}
			// A zero byte marks the end of the action list.
			writer.Write((byte)0);
		}

		protected override void ReadContent(BitStreamReader stream)
		{
			ActionReader reader = new ActionReader();
			reader.ActionRead += new ActionReadEventHandler(reader_ActionRead);
			reader.Read(stream);
		}

		public ActionRecordCollection Actions
		{
			get{ return _actions;}
		}

		private void reader_ActionRead(object sender, ActionReadEventArgs e)
		{
			_actions.Add(e.Action);
		}

	}
}
