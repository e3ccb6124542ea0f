/*
 * Emits action records that define a type. The constructor appends a DefineType to the container's
 * actions, and later calls register fields, methods and properties on it.
 */
using Zaldaren;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.Tags.Actions
{
	/// <summary>
	/// Summary description for TypeBuilder.
	/// </summary>
	public sealed class TypeBuilder
	{
		private DefineType _defineType;

		public TypeBuilder( string name, string extends, string[] implements, IActionContainer container )
		{
			_defineType = new DefineType( name, extends, implements);
			container.Actions.Add( _defineType );
		}

		/// <summary>
		/// The field is recorded on the DefineType; the returned FieldBuilder is created with no
		/// arguments.
		/// </summary>
		public FieldBuilder DefineField( string name, object initialValue, bool instance )
		{
			_defineType.RegisterField( name, initialValue, instance );
			return new FieldBuilder();
		}

		/// <summary>
		/// Appends four records in order: a register push (2 for instance methods, 1 otherwise), a
		/// push of the method name, an unnamed DefineFunction with the parameter names, and
		/// SetMember. The returned builder wraps that DefineFunction record.
		/// </summary>
		public MethodBuilder DefineMethod( string name, string[] parameterNames, bool instance )
		{
			_defineType.Actions.Add( new ComplexActionRecord( ActionCode.Push, 
				new object[] { PushType.Register, instance ? (byte)2 : (byte)1 }) );
			_defineType.Actions.Add( new ComplexActionRecord( ActionCode.Push, 
				new object[] { PushType.StringLiteral, name }) );
			var def = new DefineFunctionActionRecord( "", parameterNames );
			_defineType.Actions.Add( def );
			var methodBuilder = new MethodBuilder( name, def );
			_defineType.Actions.Add( new SimpleActionRecord( ActionCode.SetMember ) );

			_defineType.RegisterMethod( name );
			return methodBuilder;
		}

		public void DefineProperty( string name, MethodBuilder getMethod, MethodBuilder setMethod )
		{
			_defineType.RegisterProperty( name, 
				getMethod == null ? null : getMethod.MethodName,
				setMethod == null ? null : setMethod.MethodName );
		}
	}
}
