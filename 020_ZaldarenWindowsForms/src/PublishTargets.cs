/*
 * Defines the publish actions: a base PublishAction with name, icon, zip settings and a UUID, and
 * subclasses whose Execute acts on published file paths. A subclass that succeeds calls
 * NotifyExecuted, which raises Executed. FTPAction keeps server settings and moves them to and
 * from an ftp XML element through GetState and SetState. ZipAction asks for an archive path,
 * checks every file, zips them and opens explorer.exe on the result, while OpenFolderAction opens
 * a folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Resources;

using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Support;
using Zaldaren.Text;
using Zaldaren.Xml;
using Zaldaren.UndoRedo;
using Zaldaren.UserInterface;
using Zaldaren.Media.Flash;
using Zaldaren.Media.Flash.Design;
using Zaldaren.Menus;
using Zaldaren.Win32;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.VisualStyles;

using FlashFile = Zaldaren.Media.Flash.File;

namespace Zaldaren.Windows.Forms
{	
	public class PublishAction : IPublishAction, IDisposable
	{
		#region Constructors

		public PublishAction(){}

		#endregion

		#region Blocks
		private string name = "";
		private bool zip = true;
		private string zipfilename = String.Empty;
		private string relativepath = String.Empty;
		private Guid uuid = Guid.Empty;
		#endregion

		#region Public Properties

		/// <summary>
		/// Dispose(true) disposes the assigned image and clears the field, so an image shared
		/// between actions would be disposed for all of them.
		/// </summary>
		public Image Icon
		{
			get { return icon; }
			set { icon = value; } 
		}
		Image icon;
		
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool Zip
		{ 
			get { return zip; }
			set{ zip = value; }
		}

		public string ZipFileName
		{
			get { return zipfilename; }		
			set { zipfilename = value; }
		}
		
		public string RelativePath
		{
			get { return relativepath; }
			set { relativepath = value; }
		}
		public Guid UUID
		{
			get { return uuid; }
			set { uuid = value; }
		}
		
		#endregion

		#region Public Methods

		public virtual void GetState(XmlTextWriter writer)
		{
		}
		
		public virtual void SetState(string state)
		{
		}	

		#endregion

		#region Public Events
		public event EventHandler Executed;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected virtual void OnExecuted(EventArgs e)
		{
			if (this.Executed != null )
			{
				this.Executed(this, e);
			}
		}

		/// <summary>
		/// Subclasses call this after Execute succeeds; it goes through the overridable OnExecuted.
		/// </summary>
		protected void NotifyExecuted()
		{
			OnExecuted(EventArgs.Empty);
		}
		#endregion
		
		#region IPublishAction Members

		public Image GetIcon()
		{
			return Icon;
		}

		public string GetName()
		{
			return Name;
		}

		public virtual void Execute(string[] files)
		{	
		}

		#endregion
		
		#region IDisposable
		private bool disposed = false;

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes repeat calls do nothing; the icon is released only on the
		/// disposing path, not from the finalizer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if ( !disposed )
			{
				if ( disposing )
				{
					if ( icon != null )
					{
						icon.Dispose();
						icon = null;
					}
				}
			}
			disposed = true;
		}

		~PublishAction()
		{
			Dispose(false);
		}

		#endregion
	}

	public class EmailAction : PublishAction
	{
		private string subject = String.Empty;    
		private string body = String.Empty;        
		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}
        
		public string Body
		{
			get { return body; }
			set { body = value; }
		}
        
		public EmailAction()
		{
		}

		public override void Execute(string[] files)
		{			
		}
	}

	public class FTPAction : PublishAction
	{
		public FTPAction()
		{
		}

		#region Blocks
		private string server = String.Empty;
		private int port = 21;
		private string email = String.Empty;
		private string username = String.Empty;
		/// <summary>
		/// A copy of the base UUID taken when Password was last set, separate from the inherited
		/// UUID property.
		/// </summary>
		private Guid uuid = Guid.Empty;
		private string password = String.Empty;
		private string directory = String.Empty;
		private string helptopic = string.Empty;
		#endregion

		#region Public Properties

		public string Server
		{
			get { return server; }
			set { server = value; }
		}
		
		public int Port
		{
			get { return port; }
			set { port = value; }
		}

		private bool anonymous = false;
		public bool Anonymous
		{ 
			get { return anonymous; }
			set{ anonymous = value; }
		}
		
		public string Email
		{
			get { return email; }
			set { email = value; }
		}
		public string Username
		{
			get { return username; }
			set { username = value; }
		}
		/// <summary>
		/// The getter returns the password only while the UUID captured at set time still equals
		/// the base UUID. After UUID changes, or after SetState restores a different uuid, it
		/// yields an empty string until Password is set again.
		/// </summary>
		public string Password
		{
			get { 
				if ( uuid != UUID ) return String.Empty;
				return password; 
			}
			set 
			{ 
				password = value;
				uuid = UUID;
			}
		}

		public string Directory
		{
			get { return directory; }
			set { directory = value; }
		}

        public string HelpTopic
        {
            get { return helptopic; }
            set { helptopic = value; }
        }
        
		#endregion

		#region Public Methods

		public override void Execute(string[] files)
		{
			// An empty file list opens no dialog, and Executed fires only when PublishFtp.Show
			// returns true.
			if (files.Length == 0) return;

			//
			// open ftp dialog
			//
			if (PublishFtp.Show(this, files))
			{
				NotifyExecuted();
			}
		}

		/// <summary>
		/// Writes anonymous as 1 or 0, the password Base64-encoded, the directory in the urn:proj
		/// namespace, and the inherited UUID rather than the private copy.
		/// </summary>
		public override void GetState(XmlTextWriter writer)
		{
			writer.WriteStartElement("ftp");
			writer.WriteAttributeString("server", server);
			writer.WriteAttributeString("port", XmlConvert.ToString(port));
			writer.WriteAttributeString("anonymous", ((bool)anonymous) ? "1" : "0");
			writer.WriteAttributeString("email", email);
			writer.WriteAttributeString("username", username);
			writer.WriteAttributeString("password", Base64.Encode(password) );
			writer.WriteAttributeString("directory", "urn:proj", directory);
			writer.WriteAttributeString("uuid", XmlConvert.ToString(UUID));
			writer.WriteEndElement();
		}
		
		public override void SetState(string state)
		{			
			// An empty string leaves every field unchanged; a missing ftp child or attribute keeps
			// the current value as its default.
			if ( state == null ) throw new ArgumentNullException("state");
			if ( state.Length > 0 )
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external references in the state are not fetched during
				// parsing.
				doc.XmlResolver = null;
				doc.LoadXml(state);
				XmlNode node = doc.DocumentElement.SelectSingleNode("ftp");
				if (node != null)
				{
					server		= XmlHelper.GetAttribute(node, "server", server);
					port		= Convert.ToInt32( XmlHelper.GetAttribute(node, "port", port));
					anonymous	= XmlHelper.GetAttribute(node, "anonymous", (anonymous) ? "1" : "0") == "1";
					email		= XmlHelper.GetAttribute(node, "email", email);
					username	= XmlHelper.GetAttribute(node, "username", username);
					// The default is re-encoded so that a missing attribute decodes back to the
					// current password.
					password	= Base64.Decode( XmlHelper.GetAttribute(node, "password", Base64.Encode(password)));
					directory	= XmlHelper.GetAttribute(node, "p:directory", directory);
					// Restores the private uuid that the Password getter compares with the
					// inherited UUID.
					uuid		= XmlConvert.ToGuid( XmlHelper.GetAttribute(node, "uuid", XmlConvert.ToString(Guid.Empty)));
				}
			}
		}		

		#endregion
	}

	public class ZipAction : PublishAction
	{
		public override void Execute(string[] files)
		{
			//
			// File Save Dialog
			//
			if (files.Length == 0 ) return;

			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title			= "Save Archive";
				dialog.Filter			= "Zip files (*.zip)|*.zip";
				dialog.DefaultExt		= ".zip";
				dialog.AddExtension		= true;
				dialog.InitialDirectory = ProjectFolder.DefaultFolder;
				// Offers only the file-name part of ZipFileName, with invalid characters stripped;
				// the folder comes from ProjectFolder.DefaultFolder.
				dialog.FileName			= System.IO.Path.GetFileName(FileHelper.StipInvalidChars(ZipFileName));
				if ( Dialog.ShowDialog(dialog) == DialogResult.OK ) 
				{
					string zipfile = dialog.FileName;
					// A target file held open elsewhere stops the action before any source file is
					// checked.
					if ( FileHelper.IsFileInUse(zipfile) )
					{
						MessageBoxEx.ShowWarning( "Cannot create the " + System.IO.Path.GetFileName(zipfile) + " file.\r\n\r\nMake sure the disk is not full or write-protected\r\nand that the file is not currently in use." );
						return;
					}		

					//validate files
					foreach (string file in files)
					{
						// The first missing file aborts the action. Its path is shown relative to
						// RelativePath when one is set, and a leading .\ is dropped, so
						// .\media\a.swf is shown as media\a.swf.
						if ( !System.IO.File.Exists(file) )
						{
							string f = file;
							if ( RelativePath.Length > 0 ) 
							{
								f = PathHelper.GetRelativePath(RelativePath, file);
								if ( f.StartsWith(".\\") ) f = f.Substring(2);
							}
							MessageBoxEx.ShowWarning(String.Format(StockResources.GetString("missingpublishedfiles"), f as object), MessageBoxButtons.OK);
							return;
						}
					}
                    
                    //zip
					if ( Zaldaren.IO.Zip.ZipFiles( files, ref zipfile, RelativePath ) ) 
					{
						//launch explorer
						try
						{
							// zipfile is passed by ref, so explorer.exe gets whatever path
							// ZipFiles left in it.
							using (Process process = new Process())
							{
								process.StartInfo.FileName = "explorer.exe";
								// When this is true explorer.exe opens with the archive selected;
								// otherwise it opens the containing folder and waits up to 3000 ms
								// for it to go idle.
								if ( OS.IsWinXPOrAbove )
								{
									string shortFile = kernel32.GetShortPathName(zipfile);
									process.StartInfo.Arguments = "/select," + shortFile;
									process.Start();
								} 
								else 
								{
									process.StartInfo.Arguments = kernel32.GetShortPathName(System.IO.Path.GetDirectoryName(zipfile));
									if ( process.Start() )
									{
										process.WaitForInputIdle(3000);
									}
								}
							}
						}
						catch{}
					
						// Launch errors are swallowed, so Executed is raised after any successful
						// zip whether or not explorer.exe opened.
						NotifyExecuted();
					}
				}
			}			
		}
	}

	public class OpenFolderAction : PublishAction
	{
		public string Folder
		{
			get { return folder; }
			set { folder = value; }
		}
        
		private string folder = string.Empty;
        
		public override void Execute(string[] files)
		{
			// The files argument is ignored; if the folder does not exist, nothing opens and
			// Executed is not raised.
			if ( Directory.Exists(folder) )
			{
				//
				// launch explorer
				//
				using (Process process = new Process())
				{
					process.StartInfo.FileName = "explorer.exe";
					process.StartInfo.WorkingDirectory = folder;
					// Quoting keeps a path with spaces as one argument.
					process.StartInfo.Arguments = string.Format("\"{0}\"", folder);
					process.Start();
				}
				NotifyExecuted();
			}
		}
	}

}
