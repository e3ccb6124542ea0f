/*
 * Keeps the ABC constant pool as seven typed lists and converts between them and the byte format.
 * The Set methods intern values and return 1-based indices, leaving 0 for the implicit default
 * entry; SetQName builds on SetString and SetNamespace so equal names share entries. Write emits
 * each list as a count plus entries, and replaces strings beginning with "file:" by the named
 * file's contents unless Read produced them. Read records the strings it parses for that check.
 */
using System;
using System.Collections.ObjectModel;
using Zaldaren.IO;
using Zaldaren;

namespace Zaldaren.SwfSource.ActionScript
{
	/// <summary>
	/// See Pools parsing.txt in Action Script docs
	/// </summary>
	public sealed class ConstantPoolInfo : IBitStreamWriteable, IBitStreamReadable
	{
		#region Private Fields
		
		private Collection<int> _integers = new Collection<int>();
		private Collection<uint> _unsignedIntegers = new Collection<uint>();
		private Collection<double> _doubles = new Collection<double>();
		private Collection<string> _strings = new Collection<string>();
		private Collection<NamespaceInfo> _namespaces = new Collection<NamespaceInfo>();
		private Collection<NamespaceSet> _namespaceSets = new Collection<NamespaceSet>();
		private Collection<Multiname> _multinames = new Collection<Multiname>();
		/// <summary>
		/// Holds the exact string objects created by Read; IsParsedString compares against these by
		/// reference, not by text.
		/// </summary>
		private Collection<string> _parsedStrings = new Collection<string>();
		
		#endregion
		
		#region Public Properties

		public Collection<int> Integers
		{ 
			get
			{
				return _integers;
			}
		}
		
		public Collection<uint> UnsignedIntegers
		{ 
			get
			{
				return _unsignedIntegers;
			}
		}
		
		public Collection<double> Doubles
		{ 
			get
			{
				return _doubles;
			}
		}
		
		public Collection<string> Strings
		{ 
			get
			{
				return _strings;
			}
		}
		
		public Collection<NamespaceInfo> Namespaces
		{ 
			get
			{
				return _namespaces;
			}
		}
		
		public Collection<NamespaceSet> NamespaceSets
		{ 
			get
			{
				return _namespaceSets;
			}
		}
		
		public Collection<Multiname> Multinames
		{ 
			get
			{
				return _multinames;
			}
		}
		
		#endregion

		/// <summary>
		/// Slot 0 is never stored in the list, so indices start at 1. With an empty list,
		/// SetString("a") returns 1 and SetString("b") returns 2; a second SetString("a") finds
		/// position 0 and returns 1 again. Null maps to 0 and adds nothing.
		/// </summary>
		public uint SetString( string value )
		{
			if( value == null )
			{
				return 0; // no string
			}
			
			var index = Strings.IndexOf( value );
			if( index != -1 )
			{
				// mirror Java (1 empty string is always at 0)
				return (uint)index + 1; 
			}

			index = Strings.Count + 1;
			Strings.Add( value );
			return (uint)index;
		}
		
		public uint SetNamespace( NamespaceKind kind, string name )
		{
			return SetNamespace( new NamespaceInfo { NamespaceKind = kind, Name = SetString( name ) } );
		}
		
		/// <summary>
		/// Namespaces match on kind plus string index, so matching relies on SetString having
		/// interned the name; the search is linear.
		/// </summary>
		public uint SetNamespace( NamespaceInfo ns )
		{
			for( uint i = 0; i < this.Namespaces.Count; i++ )
			{
				var cur = Namespaces[ (int)i ];
				if( cur.NamespaceKind == ns.NamespaceKind && cur.Name == ns.Name )
				{
					return i + 1;
				}
			}

			var index = Namespaces.Count;
			Namespaces.Add( ns );
			return (uint)index + 1;
		}

		/// <summary>
		/// The string and namespace are interned before the search, so an existing QName is found
		/// only because both calls return the indices already stored. A match also requires the
		/// same multiname kind, which guards the casts to MultinameQName.
		/// </summary>
		public uint SetQName( NamespaceInfo ns, string name )
		{
			var qName = new MultinameQName();
			qName.Name = SetString( name );
			qName.Ns = SetNamespace( ns );

			for( uint i = 0; i < this.Multinames.Count; i++ )
			{
				var cur = this.Multinames[ (int)i ];
				if( cur.MultinameKind == qName.MultinameKind &&
					((MultinameQName)cur).Name == qName.Name && 
					((MultinameQName)cur).Ns == qName.Ns )
				{
					return i + 1;
				}
			}
			
			var index = this.Multinames.Count;
			this.Multinames.Add( qName );
			return (uint)index + 1;
		}

		#region IBitStreamWriteable Members

		public void Write(BitStreamWriter writer)
		{
			// Each count is stored as list size plus one to cover the implicit entry 0, except
			// that an empty list is written as 0. So three integers give a count of 4, and none
			// gives 0.
			ASWriter.WriteU30( writer, (uint)( _integers.Count == 0 ? 0 : _integers.Count + 1 ) );
			foreach( var i in _integers )
			{
				// Negative integers are cast to uint, so they take the full five-byte form.
				ASWriter.WriteU32( writer, (uint)i );
			}

			ASWriter.WriteU30( writer, (uint)( _unsignedIntegers.Count == 0 ? 0 : _unsignedIntegers.Count + 1 ) );
			foreach( var ui in _unsignedIntegers )
			{
				ASWriter.WriteU32( writer, ui );
			}

			ASWriter.WriteU30( writer, (uint)( _doubles.Count == 0 ? 0 : _doubles.Count + 1 ) );
			foreach( var d in _doubles )
			{
				ASWriter.WriteDouble( writer, d );
			}

			ASWriter.WriteU30( writer, (uint)( _strings.Count == 0 ? 0 : _strings.Count + 1 ) );
			foreach( var s in _strings )
			{
				// A string that Read produced is written back as text even if it has the prefix.
				// For other strings, the file name is everything after the five-character prefix.
				if( s.StartsWith( "file:" ) && !IsParsedString( s ) )
				{
					var fileName = s.Substring( 5 );
					ASWriter.WriteFile( writer, fileName );
				}
				else
				{
					ASWriter.WriteString( writer, s );
				}
			}
			
			ASWriter.WriteU30( writer, (uint)( _namespaces.Count == 0 ? 0 : _namespaces.Count + 1 ) );
			foreach( var ns in _namespaces )
			{
				writer.Write( ns );
			}

			ASWriter.WriteU30( writer, (uint)( _namespaceSets.Count == 0 ? 0 : _namespaceSets.Count + 1 ) );
			foreach( var nss in _namespaceSets )
			{
				writer.Write( nss );
			}

			ASWriter.WriteU30( writer, (uint)( _multinames.Count == 0 ? 0 : _multinames.Count + 1 ) );
			foreach( var mn in _multinames )
			{
				writer.Write( mn );
			}
		}
		
		public void Read(BitStreamReader reader)
		{
			uint itemCount = ASReader.ReadU30( reader );
			// Reverses Write's count encoding: a stored n > 0 means n - 1 entries, and 0 means
			// none.
			if( itemCount > 0 )
			{
				itemCount--;
			}
			// integers
			for( uint i = 0; i < itemCount; i++ )
			{
				_integers.Add( (int)ASReader.ReadU32( reader ) );
			}
			// unsigned
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( uint ui = 0; ui < itemCount; ui++ )
			{
				_unsignedIntegers.Add( ASReader.ReadU32( reader ) );
			}
			// double
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( uint d = 0; d < itemCount; d++ )
			{
				var bytes = new byte[ 8 ];
				reader.ReadBytes( bytes, 0, 8 );
				_doubles.Add( BitConverter.ToDouble( bytes, 0 ) );
			}
			// strings
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( uint s = 0; s < itemCount; s++ )
			{
				var parsed = ASReader.ReadString( reader );
				_strings.Add( parsed );
				_parsedStrings.Add( parsed );
			}
			// namespaces
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( uint ns = 0; ns < itemCount; ns++ )
			{
				var cpns = new NamespaceInfo();
				reader.Read( cpns );
				_namespaces.Add( cpns );
			}
			// namespaceset
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( uint nss = 0; nss < itemCount; nss++ )
			{
				var cpnss = new NamespaceSet();
				reader.Read( cpnss );
				_namespaceSets.Add( cpnss );
			}
			// multiname
			itemCount = ASReader.ReadU30( reader );
			if( itemCount > 0 )
			{
				itemCount--;
			}
			for( int mn = 0; mn < itemCount; mn++ )
			{
				_multinames.Add( Multiname.Read( reader ) );
			}
		}
		
		#endregion IBitStreamWriteable Members

		private bool IsParsedString( string value )
		{
			foreach( var p in _parsedStrings )
			{
				if( object.ReferenceEquals( p, value ) )
				{
					return true;
				}
			}
			return false;
		}
	}
}
