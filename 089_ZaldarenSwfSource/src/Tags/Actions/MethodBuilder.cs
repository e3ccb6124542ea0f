/*
 * Pairs a method name with its function-definition record and gives out bytecode generators bound
 * to that record.
 */
namespace Zaldaren.SwfSource.Tags.Actions
{
    public sealed class MethodBuilder
    {
        private DefineFunctionActionRecord _method;
        private string _methodName;

        public MethodBuilder(string name, DefineFunctionActionRecord method)
        {
            _methodName = name;
            _method = method;
        }

        public ByteCodeGenerator GetByteCodeGenerator()
        {
            // Each call creates a new generator, and every generator writes into the same record.
            return new ByteCodeGenerator(_method);
        }

        public string MethodName
        {
            get { return _methodName; }
        }
    }
}
