/*
 * Builds a minimal compiled ActionScript class named className that extends
 * flash.display.MovieClip and writes it to the SWF stream as a DoAbc tag. Both methods follow the
 * same sequence: create three method bodies (static initializer, instance constructor, script
 * initializer), register the instance, class and script that refer to those methods, then
 * serialize the AbcData and wrap the bytes in the tag. WriteXmlClass adds an XML-typed m_xmlData
 * slot filled from the xml argument; WriteEmptyClass adds no members.
 */
using System;
using Zaldaren;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for ASUtility.
	/// </summary>
	public static class ASUtility
	{
		public static void WriteXmlClass( string className, string xml, BitStreamWriter bitWriter )
		{
			// create the ABC data
			var abcData = new AbcData();
			abcData.MinorVersion = 16;
			abcData.MajorVersion = 46;

			// xmlIndex is the pool position that PushString uses in the constructor. The caller
			// adds this text; it is not parsed from a stream. So a value beginning with "file:" is
			// written by ConstantPoolInfo.Write as that file's contents.
			uint xmlIndex = abcData.Constants.SetString( xml );
			
			// begin building
			var builder = new ActionScriptBuilder( abcData );

			//====================
			// first method - static constructor
			//====================
			var staticCon = builder.AddMethod( null ).AddBody();
			staticCon.WriteBody( x =>
			{
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.ReturnVoid );
			});
			// The stack, local and scope-depth limits are literals and nothing derives them from
			// the instructions. Any change to a body must be matched here by hand.
			staticCon.MethodBodyInfo.LocalCount = 1;
			staticCon.MethodBodyInfo.MaxStack = 1;
			staticCon.MethodBodyInfo.InitScopeDepth = 9;
			staticCon.MethodBodyInfo.MaxScopeDepth = 10;

			// Methods get indices in AddMethod order: static initializer 0, constructor 1, script
			// initializer 2. AddInstance, AddClass and AddScript look the MethodInfo objects up by
			// that index, so all three must exist first.
			var staticConstructor = staticCon.Parent.MethodInfo;

			//====================
			// second method - constructor
			//====================
			var con = builder.AddMethod( null ).AddBody();
			// Runs new XML(xml), stores it in this.m_xmlData, then calls the MovieClip
			// constructor. The stack peaks at three after PushString (this, the XML class, the
			// string), which is the MaxStack value; Construct 1 then folds the last two into one
			// XML object.
			con.WriteBody( x =>
			{
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.GetLex, x.QName( "", "XML" ) );
				x.Do( OpCode.PushString, xmlIndex );
				x.Do( OpCode.Construct, 1 ); // call XML constructor with 1 arg
				x.Do( OpCode.InitProperty, x.QName( "", "m_xmlData" ) );
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.ConstructSuper, 0 );
				x.Do( OpCode.ReturnVoid );
			});
			var constructor = con.Parent.MethodInfo;
			con.MethodBodyInfo.LocalCount = 1;
			con.MethodBodyInfo.MaxStack = 3;
			con.MethodBodyInfo.InitScopeDepth = 10;
			con.MethodBodyInfo.MaxScopeDepth = 11;
			
			//====================
			// third method - MyMovieClip AS code
			//====================
			var script = builder.AddMethod( null ).AddBody();
			script.MethodBodyInfo.InitScopeDepth = 1;
			script.MethodBodyInfo.MaxScopeDepth = 9;
			script.MethodBodyInfo.MaxStack = 2;
			script.MethodBodyInfo.LocalCount = 1;
			
			// Pushes the script object (local 0), then puts each ancestor from Object down to
			// MovieClip on the scope chain before NewClass 0 creates class 0 with MovieClip as
			// base. The eight PopScope calls undo the first PushScope and the seven ancestor
			// pushes, so depth peaks at 1 + 8 = 9, the MaxScopeDepth. InitProperty then stores the
			// class on the script object under className.
			script.WriteBody( x =>
			{
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetScopeObject, 0 );
				x.Do( OpCode.GetLex, x.QName( "", "Object" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.events", "EventDispatcher" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "DisplayObject" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "InteractiveObject" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "DisplayObjectContainer" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "Sprite" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "MovieClip" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "MovieClip" ) );				
				x.Do( OpCode.NewClass, 0 );
				x.Do( OpCode.PopScope );

				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );

				x.Do( OpCode.InitProperty, x.QName( "", className ) );

				x.Do( OpCode.ReturnVoid );
			});

			var scriptInit = script.Parent.MethodInfo;
			
			// AddInstance runs before AddClass so the instance and the class share index 0, which
			// NewClass 0 and ClassI = 0 refer to. The slot trait declares m_xmlData with type XML.
			builder.AddInstance( "", className, "flash.display", "MovieClip", constructor )
				.InstanceInfo.Traits.Add( new TraitsSlot()
				{
					SlotId = 0,
					Name = abcData.Constants.SetQName( new NamespaceInfo { NamespaceKind = NamespaceKind.PackageNamespace, Name = abcData.Constants.SetString("") }, "m_xmlData" ),
					ValueIndex = 0,
					TypeName = abcData.Constants.SetQName( new NamespaceInfo { NamespaceKind = NamespaceKind.PackageNamespace, Name = abcData.Constants.SetString("") }, "XML" )
				});
							
			builder.AddClass( staticConstructor );
			
			// The script's class trait binds className to class 0 in slot 1.
			builder.AddScript( scriptInit )
				.ScriptInfo.Traits.Add( new TraitsClass()
				{
					ClassI = 0,
					Name = abcData.Constants.SetQName( new NamespaceInfo { NamespaceKind = NamespaceKind.PackageNamespace, Name = abcData.Constants.SetString("") }, className ),
					SlotId = 1
				});
							
			// The tag is handed the stream object, so it is written before the using block
			// disposes the stream.
			using( var classData = new SparseMemoryStream() )
			{
				var writer = new BitStreamWriter( classData );
				writer.Write( abcData );
				writer.Flush();
				
				var doAbc = new Zaldaren.SwfSource.Tags.Actions.DoAbc();
				doAbc.Name = "";
				doAbc.ByteCodeStream = classData;
				bitWriter.Write( doAbc );
			}
		}
		
		public static void WriteEmptyClass( string className, BitStreamWriter bitWriter )
		{
			// create the ABC data
			var abcData = new AbcData();
			abcData.MinorVersion = 16;
			abcData.MajorVersion = 46;
			
			// begin building
			var builder = new ActionScriptBuilder( abcData );

			//====================
			// first method - static constructor
			//====================
			var staticCon = builder.AddMethod( null ).AddBody();
			staticCon.WriteBody( x =>
			{
				x.Do( OpCode.ReturnVoid );
			});
			staticCon.MethodBodyInfo.LocalCount = 1;
			staticCon.MethodBodyInfo.MaxStack = 0;
			staticCon.MethodBodyInfo.InitScopeDepth = 8;
			staticCon.MethodBodyInfo.MaxScopeDepth = 8;

			var staticConstructor = staticCon.Parent.MethodInfo;

			//====================
			// second method - constructor
			//====================
			var con = builder.AddMethod( null ).AddBody();
			con.WriteBody( x =>
			{
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.ConstructSuper, 0 );
				x.Do( OpCode.ReturnVoid );
			});
			var constructor = con.Parent.MethodInfo;
			con.MethodBodyInfo.LocalCount = 1;
			con.MethodBodyInfo.MaxStack = 1;
			con.MethodBodyInfo.InitScopeDepth = 8;
			con.MethodBodyInfo.MaxScopeDepth = 8;
			
			//====================
			// third method - MyMovieClip AS code
			//====================
			var script = builder.AddMethod( null ).AddBody();
			script.MethodBodyInfo.MaxScopeDepth = 8;
			script.MethodBodyInfo.MaxStack = 3;
			script.MethodBodyInfo.LocalCount = 1;
			
			// Dup keeps a second MovieClip: one copy goes on the scope chain and the other is the
			// NewClass base. The stack therefore peaks at three (global scope, MovieClip,
			// MovieClip), matching MaxStack. After the eight pops, SetSlot 1 stores the new class
			// in slot 1 of the global scope object, the slot the class trait below declares.
			script.WriteBody( x =>
			{
				x.Do( OpCode.GetLocal0 );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetGlobalScope );
				x.Do( OpCode.GetLex, x.QName( "", "Object" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.events", "EventDispatcher" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "DisplayObject" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "InteractiveObject" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "DisplayObjectContainer" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "Sprite" ) );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.GetLex, x.QName( "flash.display", "MovieClip" ) );
				x.Do( OpCode.Dup );
				x.Do( OpCode.PushScope );
				x.Do( OpCode.NewClass, 0 );
				x.Do( OpCode.PopScope );

				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );
				x.Do( OpCode.PopScope );

				x.Do( OpCode.SetSlot, 1 );
				x.Do( OpCode.ReturnVoid );
			});

			var scriptInit = script.Parent.MethodInfo;
			
			builder.AddInstance( "", className, "flash.display", "MovieClip", constructor );
							
			builder.AddClass( staticConstructor );
			
			builder.AddScript( scriptInit )
				.ScriptInfo.Traits.Add( new TraitsClass()
				{
					ClassI = 0,
					Name = abcData.Constants.SetQName( new NamespaceInfo { NamespaceKind = NamespaceKind.PackageNamespace, Name = abcData.Constants.SetString("") }, className ),
					SlotId = 1
				});
							
			using( var ms = new NativeMemoryStream() )
			{
				var writer = new BitStreamWriter( ms );
				writer.Write( abcData );
				writer.Flush();
				
				var doAbc = new Zaldaren.SwfSource.Tags.Actions.DoAbc();
				doAbc.Name = "";
				doAbc.ByteCode = ms.ToArray();
				bitWriter.Write( doAbc );
			}
		}
	}
}
