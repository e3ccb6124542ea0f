/*
 * Wraps one InstanceInfo already in the AbcData and lets its name and base-class name be changed
 * later. Each setter interns a QName through the parent builder's constant pool and stores only
 * the returned index, reusing an equal existing entry.
 */
namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for InstanceBuilder.
	/// </summary>
	public sealed class InstanceBuilder
	{
		public InstanceBuilder( ActionScriptBuilder parent, InstanceInfo info )
		{
			this.InstanceInfo = info;
			Parent = parent;
		}

		public InstanceInfo InstanceInfo
		{ 
			get;

			private set;
		}

		public ActionScriptBuilder Parent
		{ 
			get;

			private set;
		}
		
		public void SetName( NamespaceInfo ns, string name )
		{
			var qNameIndex = Parent.Data.Constants.SetQName( ns, name );
			this.InstanceInfo.Name = qNameIndex;
		}
		
		public void SetSuperName( NamespaceInfo ns, string superName )
		{
			var qNameIndex = Parent.Data.Constants.SetQName( ns, superName );
			this.InstanceInfo.SuperName = qNameIndex;
		}
	}
}
