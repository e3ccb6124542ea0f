/*
 * Builds action bytecode into the container passed to the constructor, and hands out generators
 * and function or type builders that all target that container.
 */
namespace Zaldaren.SwfSource.Tags.Actions
{
	public sealed class ActionBuilder
	{
		private IActionContainer _ac;

		public ActionBuilder(IActionContainer ac)
		{
			_ac = ac;
		}

		public ByteCodeGenerator GetByteCodeGenerator()
		{
			return new ByteCodeGenerator(_ac);
		}

		/// <summary>
		/// The function record is added to the container at once, so it follows whatever was
		/// emitted before this call.
		/// </summary>
		public FunctionBuilder DefineFunction(string name, params string[] parameterNames)
		{
			var dfar = new DefineFunctionActionRecord(name, parameterNames);

			_ac.Actions.Add(dfar);

			return new FunctionBuilder(dfar);
		}

		public TypeBuilder DefineType(string name, string extends, string[] implements)
		{
			return new TypeBuilder(name, extends, implements, _ac);
		}
	}
}
