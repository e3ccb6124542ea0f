/*
 * Names a TraitsClass by interning a QName in the constant pool reached through ClassBuilder and
 * ActionScriptBuilder. SetName replaces the trait's name index with that pool position, reusing a
 * matching entry if one exists.
 */
namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ClassTraitsBuilder.
	/// </summary>
	public sealed class ClassTraitsBuilder
	{
		private TraitsClass _traits;

		public ClassTraitsBuilder( ClassBuilder parent, TraitsClass tc )
		{
			Parent = parent;
			_traits = tc;
		}

		public ClassBuilder Parent
		{ 
			get;

			private set;
		}
		
		public TraitsClass Traits
		{
			get
			{
				return _traits;
			}
		}
		
		public void SetName( NamespaceInfo ns, string name )
		{
			var qNameIndex = Parent.Parent.Data.Constants.SetQName( ns, name );
			_traits.Name = qNameIndex;
		}
	}
}
