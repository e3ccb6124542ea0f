/*
 * Adds methods, instances, classes and scripts to an AbcData, interns their names in its constant
 * pool, and returns small builders that link back here. Entries that point at a method store its
 * position in Data.Methods, found with IndexOf. Each MethodInfo must therefore be added through
 * AddMethod before it is passed to AddClass, AddInstance or AddScript.
 */
using System;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ActionScriptBuilder.
	/// </summary>
	public sealed class ActionScriptBuilder
	{
		private AbcData _data;
		
		public ActionScriptBuilder( AbcData data )
		{
			_data = data;
		}

		public AbcData Data
		{
			get
			{
				return _data;
			}
		}
		
		public ClassBuilder AddClass( MethodInfo staticConstructor )
		{
			var ci = new ClassInfo();
			// A method not in Data.Methods gives IndexOf -1, which the cast turns into
			// uint.MaxValue.
			ci.CInit = (uint)Data.Methods.IndexOf( staticConstructor );
			_data.Classes.Add( ci );
			return new ClassBuilder( this, ci );
		}

		public InstanceBuilder AddInstance( string ns, string name, MethodInfo constructor )
		{
			var nsi = new NamespaceInfo { 
				NamespaceKind = NamespaceKind.PackageNamespace,
				Name = Data.Constants.SetString( ns )
			};

			var ii = new InstanceInfo();
			ii.Name = Data.Constants.SetQName( nsi, name );
			ii.IInit = (uint)Data.Methods.IndexOf( constructor );
			_data.Instances.Add( ii );
			return new InstanceBuilder( this, ii );
		}

		public InstanceBuilder AddInstance( string ns, string name, string nsSuper, string nameSuper, MethodInfo constructor )
		{
			var nsi = new NamespaceInfo { 
				NamespaceKind = NamespaceKind.PackageNamespace,
				Name = Data.Constants.SetString( ns )
			};

			var nsiSuper = new NamespaceInfo { 
				NamespaceKind = NamespaceKind.PackageNamespace,
				Name = Data.Constants.SetString( nsSuper )
			};

			var ii = new InstanceInfo();
			ii.Name = Data.Constants.SetQName( nsi, name );
			ii.SuperName = Data.Constants.SetQName( nsiSuper, nameSuper );
			ii.IInit = (uint)Data.Methods.IndexOf( constructor );
			_data.Instances.Add( ii );
			return new InstanceBuilder( this, ii );
		}

		/// <summary>
		/// A null name is stored as string index 0. The MethodInfo goes to the end of Data.Methods,
		/// so its index equals the number of methods added before it.
		/// </summary>
		public MethodBuilder AddMethod( string name )
		{
			var mi = new MethodInfo();
			mi.Name = _data.Constants.SetString( name );
			var builder = new MethodBuilder( this, mi );
			_data.Methods.Add( mi );
			return builder;
		}

		public ScriptBuilder AddScript( MethodInfo initMethod )
		{
			var si = new ScriptInfo();
			si.Init = (uint)Data.Methods.IndexOf( initMethod );
			_data.Scripts.Add( si );
			return new ScriptBuilder( this, si );
		}
	}
}
