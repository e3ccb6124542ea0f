/*
 * Wraps one ClassInfo held in the AbcData so class traits can be added. AddClassTraits appends an
 * empty TraitsClass and returns a builder that names it through the root builder's constant pool.
 */
namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ClassBuilder.
	/// </summary>
	public sealed class ClassBuilder 
	{
		private ClassInfo _classInfo;

		public ClassBuilder( ActionScriptBuilder parent, ClassInfo ci )
		{
			_classInfo = ci;
			Parent = parent;
		}

		public ActionScriptBuilder Parent
		{ 
			get;

			private set;
		}

		public ClassInfo ClassInfo
		{
			get
			{
				return _classInfo;
			}
		}
				
		public ClassTraitsBuilder AddClassTraits()
		{
			var tc = new TraitsClass();
			var builder = new ClassTraitsBuilder( this, tc );
			_classInfo.Traits.Add( tc );
			return builder;
		}
	}
}
