/*
 * Holds one ABC block in memory and serializes it section by section: version pair, constant pool,
 * methods, metadata, instances, classes, scripts, method bodies. Write and Read visit the sections
 * in the same order, with each list preceded by its U30 count, and each entry type handles its own
 * bytes. Entries refer to each other by position (ClassInfo.CInit is an index into Methods, for
 * example), so list order is part of the data.
 */
using System;
using Zaldaren;
using System.Collections.ObjectModel;
using Zaldaren.IO;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// Summary description for AbcData.
	/// </summary>
	public sealed class AbcData : IBitStreamWriteable, IBitStreamReadable
	{
		private ConstantPoolInfo _constants = new ConstantPoolInfo();
		private Collection<MethodInfo> _methods = new Collection<MethodInfo>();
		private Collection<MetadataInfo> _metadata = new Collection<MetadataInfo>();
		private Collection<InstanceInfo> _instances = new Collection<InstanceInfo>();
		private Collection<ClassInfo> _classes = new Collection<ClassInfo>();
		private Collection<ScriptInfo> _scripts = new Collection<ScriptInfo>();
		private Collection<MethodBodyInfo> _methodBodies = new Collection<MethodBodyInfo>();

		public ushort MinorVersion
		{
			get;set;
		}
		
		public ushort MajorVersion
		{
			get;set;
		}

		public ConstantPoolInfo Constants
		{ 
			get
			{
				return _constants;
			}
		}

		public Collection<MethodInfo> Methods
		{ 
			get
			{
				return _methods;
			}
		}

		public Collection<MetadataInfo> Metadata
		{ 
			get
			{
				return _metadata;
			}
		}

		public Collection<InstanceInfo> Instances
		{ 
			get
			{
				return _instances;
			}
		}

		public Collection<ClassInfo> Classes
		{ 
			get
			{
				return _classes;
			}
		}

		public Collection<ScriptInfo> Scripts
		{ 
			get
			{
				return _scripts;
			}
		}

		public Collection<MethodBodyInfo> MethodBodies
		{ 
			get
			{
				return _methodBodies;
			}
		}

		#region IBitStreamWriteable Members

		public void Write(BitStreamWriter writer)
		{	
			writer.Write( MinorVersion );
			writer.Write( MajorVersion );

			writer.Write( Constants );

			ASWriter.WriteU30( writer, (uint)Methods.Count );
			foreach( var method in Methods )
			{
				writer.Write( method );
			}

			ASWriter.WriteU30( writer, (uint)Metadata.Count );
			foreach( var metadata in Metadata )
			{
				writer.Write( metadata );
			}

			// One count covers two arrays: Classes.Count is written, then every instance, then
			// every class. Instances and Classes must therefore hold the same number of entries,
			// paired by index.
			ASWriter.WriteU30( writer, (uint)Classes.Count );
			foreach( var instance in Instances )
			{
				writer.Write( instance );
			}
			
			foreach( var classInfo in Classes )
			{
				writer.Write( classInfo );
			}

			ASWriter.WriteU30( writer, (uint)Scripts.Count );
			foreach( var script in Scripts )
			{
				writer.Write( script );
			}

			ASWriter.WriteU30( writer, (uint)MethodBodies.Count );
			foreach( var methodBody in MethodBodies )
			{
				writer.Write( methodBody );
			}
		}
		
		public void Read(BitStreamReader reader)
		{
			MinorVersion = reader.ReadWord();
			MajorVersion = reader.ReadWord();
			
			// Only the constant pool is replaced; the other lists are appended to, so reading into
			// a fresh instance yields exactly what the stream holds.
			_constants = new ConstantPoolInfo();
			reader.Read( this.Constants );

			uint methodCount = ASReader.ReadU30( reader );			
			for( int i = 0; i < methodCount; i++ )
			{
				var method = new MethodInfo();
				method.Read( reader );
				_methods.Add( method );
			}
			
			uint metadataCount = ASReader.ReadU30( reader );
			for( int i = 0; i < metadataCount; i++ )
			{
				var metadata = new MetadataInfo();
				metadata.Read( reader );
				_metadata.Add( metadata );
			}

			// The single class count is used twice, first for the instance entries and then for
			// the class entries.
			uint classCount = ASReader.ReadU30( reader );			
			for( int i = 0; i < classCount; i++ )
			{
				var instance = new InstanceInfo();
				instance.Read( reader );
				_instances.Add( instance );
			}
			for( int i = 0; i < classCount; i++ )
			{
				var classInfo = new ClassInfo();
				classInfo.Read( reader );
				_classes.Add( classInfo );
			}
			
			uint scriptCount = ASReader.ReadU30( reader );
			for( int i = 0; i < scriptCount; i++ )
			{
				var script = new ScriptInfo();
				script.Read( reader );
				_scripts.Add( script );
			}
			
			uint methodBodyCount = ASReader.ReadU30( reader );
			for( int i = 0; i < methodBodyCount; i++ )
			{
				var methodBody = new MethodBodyInfo();
				methodBody.Read( reader );
				_methodBodies.Add( methodBody );
			}
		}
		
		#endregion
	}
}
