/*
 * Wraps one function-definition record and gives out generators that emit bytecode into it.
 */
namespace Zaldaren.SwfSource.Tags.Actions
{
    public sealed class FunctionBuilder
    {
        private DefineFunctionActionRecord _method;

        public FunctionBuilder(DefineFunctionActionRecord method)
        {
            _method = method;
        }

        public ByteCodeGenerator GetByteCodeGenerator()
        {
            // Each call creates a new generator bound to the same record.
            return new ByteCodeGenerator(_method);
        }
    }
}
