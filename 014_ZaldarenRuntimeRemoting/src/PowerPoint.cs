/*
 * Attaches to the running PowerPoint application through its registered active COM object and
 * wraps each open presentation, read late-bound via reflection, in a Presentation, keeping those a
 * filter accepts. Without a running instance, or on any failure while reading, the result is an
 * empty array, never null. The parameterless and boolean overloads supply built-in filters for
 * saved, local files and, optionally, writable ones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
	public sealed class PowerPoint
	{

		public delegate bool Filter( Presentation presentation );

		public static Presentation[] GetPresentations( Filter filter )
		{
			try
			{
                object app = oleaut32.GetActiveObject( "PowerPoint.Application" );

				if ( app != null )
				{
					object presentations = app.GetType( ).InvokeMember( "Presentations", BindingFlags.GetProperty, null, app, null );
				    var count = (int) presentations.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, presentations, null);
					var items = new List<Presentation>( );

					// The COM Presentations collection is 1-based, hence i + 1.
					for ( var i = 0; i < count; i++ )
					{
						var presentation = new Presentation( presentations.GetType( ).InvokeMember( "Item", BindingFlags.InvokeMethod, null, presentations, new object[] { i + 1 } ) );

						// A null filter keeps every presentation.
						if ( filter == null || filter( presentation ) )
							items.Add( presentation );
					}

					return items.ToArray( );
				}
				else
					return new Presentation[0];
			}
			catch
			{
				return( new Presentation[0] );
			}
		}

	    private static bool CheckFullName( Presentation presentation )
		{
			// Both Path and FullName must be non-empty, which excludes presentations never saved,
			// and the path must not start with an http, https or ftp scheme.
			return presentation.Path.Length>0 && presentation.FullName.Length>0 && !IsOnlinePresentation( presentation );
		}

        private static bool CheckReadOnly( Presentation presentation )
		{
			return CheckFullName( presentation ) && !presentation.ReadOnly;
		}

        private static bool IsOnlinePresentation( Presentation presentation )
        {
            return presentation.Path.StartsWith( "http://", StringComparison.InvariantCultureIgnoreCase ) ||
                    presentation.Path.StartsWith( "https://", StringComparison.InvariantCultureIgnoreCase ) ||
                    presentation.Path.StartsWith( "ftp://", StringComparison.InvariantCultureIgnoreCase );
        }

		public static Presentation[] GetPresentations( )
		{
			return GetPresentations( new Filter( CheckFullName ) );
		}

        public static Presentation[] GetPresentations(bool allowReadOnly)
        {
            // True keeps read-only files; false also requires ReadOnly to be false.
            return allowReadOnly ? GetPresentations() : GetPresentations(new Filter(CheckReadOnly));
        }

	    private PowerPoint( )
		{}
	}
}
