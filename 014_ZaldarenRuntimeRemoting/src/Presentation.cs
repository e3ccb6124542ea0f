/*
 * Snapshot of one PowerPoint presentation's full name, folder path, read-only flag and a window
 * handle, read once through late-bound COM property calls in the constructor.
 */
using System;
using System.Reflection;
using Zaldaren.Model;

namespace Zaldaren.Runtime.Remoting
{
	public sealed class Presentation
	{
		private readonly bool @readonly = false;
		private const int msoTrue = ( ( int )( -1 ) );

		private readonly string fullname = string.Empty;
		private readonly string path = string.Empty;
		private readonly IntPtr handle = IntPtr.Zero; //ppt window

		public string FullName
		{
			get { return fullname; }
		}

		public string Path
		{
			get { return path; }
		}

		public bool ReadOnly
		{
			get { return @readonly; }
		}

		public IntPtr Handle
		{
			get { return handle; }
		}

		public Presentation(object presentation)
		{
			object fullname = presentation.GetType().InvokeMember( "FullName", BindingFlags.GetProperty, null, presentation, null );

			this.fullname = fullname.ToString( );

			object path = presentation.GetType().InvokeMember( "Path", BindingFlags.GetProperty, null, presentation, null );

			this.path = path.ToString( );

			object ro =  presentation.GetType().InvokeMember( "ReadOnly", BindingFlags.GetProperty, null, presentation, null );

			// The read-only property comes back as an Office tri-state integer where true is -1,
			// so any other value counts as writable.
			this.@readonly = Convert.ToInt32( ro ) == msoTrue;

			Window[] windows = Ipc.GetWindows( Product.PowerPoint );

			// Takes the first window Ipc.GetWindows matches for PowerPoint; with no match this
			// indexing throws.
			handle = windows[0].Handle;
		}

		public override string ToString( )
		{
			return fullname;
		}
	}
}
