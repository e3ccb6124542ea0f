/*
 * Appends action records to whichever container is on top of a stack, so code emitted between a
 * Begin call and its End lands inside that if, try, catch or finally body. Each Begin call adds
 * the block record to the current container and pushes the body. The next clause or the End call
 * pops that body and checks that the parent's last record is the expected block.
 */
using System;

namespace Zaldaren.SwfSource.Tags.Actions
{
	public sealed class ByteCodeGenerator
	{
		private System.Collections.Stack _acStack = new System.Collections.Stack();

		public ByteCodeGenerator(IActionContainer ac)
		{
			_acStack.Push(ac);
		}

		/// <summary>
		/// Start and End begin equal, and EndOffset later moves End, so End minus Start is the byte
		/// size of the records emitted between the two calls.
		/// </summary>
		public OffsetMarker BeginOffset()
		{
			var om = new OffsetMarker();

			om.Start = GetOffset();
			om.End = om.Start;

			return om;
		}

		public void EndOffset(OffsetMarker marker)
		{
			marker.End = GetOffset();
		}

		/// <summary>
		/// Sums each record's body length plus its header length. If two records had lengths 0 and
		/// 3 with headers 1 and 3, the result would be 7. Only the innermost container is summed,
		/// so offsets inside a block start at zero.
		/// </summary>
		public int GetOffset()
		{
			var ret = 0;

			foreach (ActionRecord r in _ac.Actions)
			{
				ret += r.Length + ActionRecord.GetHeaderLength(r.Code);
			}

			return ret;
		}

		#region Emit

		public void Emit(ActionCode code)
		{
			_ac.Actions.Add(new SimpleActionRecord(code));
		}

		public void Emit(ActionCode code, string param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, byte param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, sbyte param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, ushort param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, short param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, uint param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, int param)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, param));
		}

		public void Emit(ActionCode code, params object[] parameters)
		{
			_ac.Actions.Add(new ComplexActionRecord(code, parameters));
		}

		public void Emit(ActionRecord r)
		{
			_ac.Actions.Add(r);
		}

		#endregion

		#region IfBlock

		public void BeginIfBlock()
		{
			var ifAction = new IfActionRecord();

			_ac.Actions.Add(ifAction);

			_acStack.Push(ifAction);
		}

		/// <summary>
		/// After the pop, the parent's last record must be the if record; this rejects an End call
		/// that does not match the innermost open block.
		/// </summary>
		public void EndIfBlock()
		{
			_acStack.Pop();

			if (!(_ac.Actions[_ac.Actions.Count - 1] is IfActionRecord))
			{
				throw new Exception("Invalid bytecode sequence");
			}
		}

		#endregion

		#region Try/Catch/Finally

		public void BeginExceptionBlock()
		{
			var r = new TryActionRecord();

			_ac.Actions.Add(r);

			_acStack.Push(r.TryBlock);
		}

		/// <summary>
		/// Pops the try body. The parent's last record must be the try record, otherwise the cast
		/// throws.
		/// </summary>
		public void BeginCatchBlock(string catchVariableName)
		{
			_acStack.Pop();

			var a = ((TryActionRecord) _ac.Actions[_ac.Actions.Count - 1]);
			a.CatchType = CatchType.Variable;
			a.Variable = catchVariableName;

			_acStack.Push(a.CatchBlock);
		}

		public void BeginCatchBlock(byte catchRegister)
		{
			_acStack.Pop();

			var a = ((TryActionRecord) _ac.Actions[_ac.Actions.Count - 1]);
			a.CatchType = CatchType.Register;
			a.Register = catchRegister;

			_acStack.Push(a.CatchBlock);
		}

		public void BeginFinallyBlock()
		{
			_acStack.Pop();

			var tar = ((TryActionRecord) _ac.Actions[_ac.Actions.Count - 1]);

			_acStack.Push(tar.FinallyBlock);
		}

		public void EndExceptionBlock()
		{
			_acStack.Pop();

			if (!(_ac.Actions[_ac.Actions.Count - 1] is TryActionRecord))
			{
				throw new Exception("Invalid bytecode sequence");
			}
		}

		#endregion
		
		private IActionContainer _ac => _acStack.Peek() as IActionContainer;
	}
}
