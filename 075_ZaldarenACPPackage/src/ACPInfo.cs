/*
 * Reads a community package, either a zip archive or an already extracted folder, from its
 * package.xml manifest, checks it, and installs, removes or lists it. The constructor runs a fixed
 * chain. OpenFile opens the archive (skipped for folders), LoadXml finds and loads the manifest,
 * ParseXml copies attributes into fields and loads images, and Validate records each missing
 * value. LoadXml and ParseXml return at once if an earlier step cleared IsValid, while Validate
 * always runs; messages accumulate in Errors. Install extracts the open archive into a folder
 * named by the unique id, asking about existing versions unless silent, and Dispose releases the
 * images and the archive.
 */
namespace Zaldaren.ACP.Package
{
	#region Using Directives

	using System.Collections.Specialized;
	using System.Xml;
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using System.Globalization;

	using ICSharpCode.SharpZipLib.Zip;

	using Zaldaren.Enums;
	using Zaldaren.IO;
	using Zaldaren.Windows.Forms;

	#endregion
	public class ACPInfo : IDisposable, IComparable, IGridListItem
	{
		/// <summary>
		/// Keys identifying the three grid columns produced by Values.
		/// </summary>
		public static readonly string DataIDContentName = "ContentName";
		public static readonly string DataIDContentVersion = "ContentVersion";
		public static readonly string DataIDDelete = "Delete";

		private const string packagexml = "package.xml";
		/// <summary>
		/// Either a package file or a folder. Whether a directory exists at this path decides which
		/// mode the rest of the class uses.
		/// </summary>
		private string packagepath = string.Empty;
		private XmlDocument xmldocument;
		/// <summary>
		/// Starts true. Any step may clear it, and Validate can only lower it.
		/// </summary>
		private bool isvalid = true;
		private StringCollection errors = new StringCollection();
		private string appname = string.Empty;
		private string uniqueid = string.Empty;
		private float applicationminversion;
		private string publishername = string.Empty;
		private string contenttitle = string.Empty;
		private string contentdescription = string.Empty;
		private float contentversion;
		private string contentsamplewebsite = string.Empty;
		private Image thumbnailimage;
		private Image iconimage;
		private Image iconimagesmall;
		private ACPEngageProperties engageproperties;
		/// <summary>
		/// Opened only when the package is an archive file and null for folders. LoadImage and
		/// Install depend on it.
		/// </summary>
		private ZipFile zipfile;
		private bool selected;

		/// <summary>
		/// The order matters: LoadXml needs the archive from OpenFile, ParseXml needs the loaded
		/// document, and Validate reads the parsed fields. Problems these steps detect are recorded
		/// in Errors and IsValid rather than thrown.
		/// </summary>
		public ACPInfo( string packagePath )
		{
			this.packagepath = packagePath;
			if( !Directory.Exists( packagePath ) )
				this.OpenFile();
			this.LoadXml();
			this.ParseXml();
			this.Validate();
		}

		/// <summary>
		/// Closing the archive releases the file stream opened in OpenFile. The images are disposed
		/// because they hold GDI+ resources.
		/// </summary>
		public void Dispose()
		{
            if (this.ThumbNailImage != null)
            {
                this.ThumbNailImage.Dispose();
            }
            if (this.IconImage != null)
            {
                this.IconImage.Dispose();
            }
            if (this.IconImageSmall != null)
            {
                this.IconImageSmall.Dispose();
            }
            if( this.ZipFile != null )
                this.ZipFile.Close();
		}

		public string PackagePath { get { return this.packagepath; } }
		public bool IsValid 
		{ 
			get { return this.isvalid; } 
			set { this.isvalid = value; }
		}
		
		public StringCollection Errors { get { return this.errors; } }
		public XmlDocument XmlDocument { get { return this.xmldocument; } }

		#region Presentation File Properties

		public string AppName { get { return this.appname; } }
		public string UniqueId { get { return this.uniqueid; } }
		public float ApplicationMinVersion { get { return this.applicationminversion; } }
		public string PublisherName { get { return this.publishername; } }
		public string ContentTitle { get { return this.contenttitle; } }
		public string ContentDescription { get { return this.contentdescription; } }
		public float ContentVersion { get { return this.contentversion; } }
		public string ContentSampleWebsite { get { return this.contentsamplewebsite; } }

		/// <summary>
		/// Reads the image from the folder when no archive is open, otherwise from the archive
		/// entry, and stores a clone. The clone is needed because an Image from Image.FromStream
		/// depends on its stream, which the using blocks close. An empty name loads nothing and
		/// adds no message. A file that cannot be found adds a message without clearing IsValid;
		/// Validate later reports the thumbnail or large icon as missing.
		/// </summary>
		private void LoadImage( ref Image varToAssign, string imageFile )
		{
			if( !string.IsNullOrEmpty( imageFile ) )
			{
				if (this.ZipFile == null)
				{
                    if (Directory.Exists(this.PackagePath))
                    {
                        string path = Path.Combine(this.PackagePath, imageFile);
                        if (File.Exists(path))
                        {
                            using (System.IO.FileStream fs = new System.IO.FileStream(
                                path, System.IO.FileMode.Open,
                                System.IO.FileAccess.Read))
                            {
                                using (Image original = Image.FromStream(fs))
                                {
                                    varToAssign = original.Clone() as Image;
                                }
                                fs.Close();
                            }
                        }
                    }
				}
				else
				{
					ZipEntry entry = this.ZipFile.GetEntry( imageFile );
					if( entry != null )
					{
						using( Stream stream = Zip.GetStream( this.ZipFile, imageFile ) )
						{
							using( Image original = Image.FromStream( stream ) )
							{
								varToAssign = original.Clone() as Image;
							}
						}
					}
				}
				// Checked after both branches, so a file missing from either the folder or the
				// archive gives the same message.
				if( varToAssign == null )
					this.Errors.Add( "Could not find the file '" + imageFile + "'." );
			}
		}

		private void LoadIconImage( string imageFile )
		{
			this.LoadImage( ref this.iconimage, imageFile );
		}

		private void LoadIconImageSmall( string imageFile )
		{
			this.LoadImage( ref this.iconimagesmall, imageFile );
		}

		private void LoadThumbImage( string imageFile )
		{
			this.LoadImage( ref this.thumbnailimage, imageFile );
		}

		public Image ThumbNailImage { get { return this.thumbnailimage; } }
		public Image IconImage { get { return this.iconimage; } }
		public Image IconImageSmall { get { return this.iconimagesmall; } }
		public ACPEngageProperties EngageProperties { get { return this.engageproperties; } }

		#endregion


		private DialogResult ShowMessage( string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
		{
			return Windows.Forms.MessageBoxEx.Show( null, msg, caption, buttons, icon );
		}

		public InstallResult Install( bool silent )
		{
			string targetFolder = string.Empty;
			// Matched case-insensitively. Any application name other than engage or presenter
			// leaves the target root empty.
			switch( this.AppName.ToLower() )
			{
				case "engage":
					targetFolder = ACPPackage.EngagePath;
					break;
				case "presenter":
					targetFolder = ACPPackage.PresenterPath;
					break;
			}

			// Keeps the install folder a direct child of the target root. For example, "a/b"
			// yields GetFileName "b", the two differ, and the method returns ErrorExtracting
			// before touching the disk.
			if( this.uniqueid != Path.GetFileName( this.uniqueid ) || this.uniqueid == ".." || this.uniqueid == "." )
				return InstallResult.ErrorExtracting;

			string finalFolder = Path.Combine( targetFolder, this.uniqueid );

			// Versions compare as floats, so "1.10" and "1.1" are equal and "1.9" counts as newer
			// than "1.10".
			if( Directory.Exists( finalFolder ) )
			{
				float versionExisting = 0;
				// Reads the installed copy's manifest only for its version. An unreadable copy
				// yields 0, which counts as older than any valid package.
				using( ACPInfo existing = new ACPInfo( finalFolder ) )
				{
					versionExisting = existing.ContentVersion;
				}
				// Downgrade: a silent install always cancels; otherwise the user must confirm
				// before the installed folder is deleted.
				if( versionExisting > this.ContentVersion )
				{
					if( silent == true )
						return InstallResult.Cancelled;
					string message =
						"A newer version (" + versionExisting + ") of the package '" + this.ContentTitle +
						" " + this.ContentVersion + "' is already installed.";
					message += "\r\nDo you want to revert to version " + this.ContentVersion + "?";

					DialogResult dr = this.ShowMessage( message, "Newer Version Installed", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
					if( dr == DialogResult.No )
						return InstallResult.Cancelled;
					DirectoryUtils.TryDeleteDirectory( finalFolder );
				}
				// Upgrade: a silent install neither prompts nor deletes the existing folder, so
				// extraction writes into it.
				if( versionExisting < this.ContentVersion )
				{
					if( silent == false )
					{
						string message =
							"An older version (" + versionExisting + ") of the package '" + this.ContentTitle +
							" " + this.ContentVersion + "' is already installed.";
						message += "\r\nDo you want to upgrade to version " + this.ContentVersion + "?";

						DialogResult dr = this.ShowMessage( message, "Older Version Installed", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
						if( dr == DialogResult.No )
							return InstallResult.Cancelled;
						DirectoryUtils.TryDeleteDirectory( finalFolder );
					}
				}
				// Same version: a silent install cancels; otherwise a reinstall deletes the folder
				// after the user confirms.
				if( versionExisting == this.ContentVersion )
				{
					if( silent == true )
						return InstallResult.Cancelled;
					string message =
						"Version " + this.ContentVersion + " of " + this.ContentTitle + " is already installed.";
					message +=
						"\r\nDo you want to re-install the same version?";
					DialogResult dr = this.ShowMessage( message, "Same Version Installed", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
					if( dr == DialogResult.No )
						return InstallResult.Cancelled;
					DirectoryUtils.TryDeleteDirectory( finalFolder );
				}
			}
			else
			{
				if( silent == false )
				{
					string message = "Would you like to install " + this.ContentTitle + " version " + this.ContentVersion + "?";
					DialogResult dr = this.ShowMessage( message, "Install Package", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
					if( dr == DialogResult.No )
						return InstallResult.Cancelled;
					DirectoryUtils.TryDeleteDirectory( finalFolder );
				}
			}

			// Any exception from extraction is reported as ErrorExtracting.
			try
			{
				Zip.UnZipFiles( this.ZipFile, finalFolder );
				return InstallResult.Installed;
			}
			catch
			{
				return InstallResult.ErrorExtracting;
			}
		}

		/// <summary>
		/// Deletes the package only when it is a folder. For a file path nothing is removed and
		/// Uninstalled is still returned.
		/// </summary>
		public InstallResult Uninstall()
		{
			if( Directory.Exists( this.PackagePath ) )
			{
				if( !DirectoryUtils.TryDeleteDirectory( this.PackagePath ) )
					return InstallResult.ErrorDeletingDirectory;
			}

			return InstallResult.Uninstalled;
		}

		private ZipFile ZipFile { get { return this.zipfile; } }

		/// <summary>
		/// The stream is handed to ZipFile and stays open until Dispose closes the archive. It is
		/// closed here only when opening fails.
		/// </summary>
		private void OpenFile()
		{
			if( File.Exists( this.PackagePath ) )
			{
				Stream fileStream = null;
				try
				{
					fileStream = File.OpenRead( this.PackagePath );
					this.zipfile = new ZipFile( fileStream );
				}
				catch
				{
					if( fileStream != null )
						fileStream.Close();
					this.IsValid = false;
					this.Errors.Add( "There was an error extracting the file. Please be sure this is a valid .zip file." );
				}
			}
			else
			{
				this.IsValid = false;
				this.Errors.Add( "The file " + this.PackagePath + " could not be found." );
			}
		}

		private void LoadXml()
		{
			if( !this.IsValid )
				return;
			if( Directory.Exists( this.PackagePath ) )
			{
				bool foundxml = false;
				foreach( string s in Directory.GetFiles( this.PackagePath ) )
				{
					// The file name is compared case-insensitively, so "Package.XML" also matches.
					if( Path.GetFileName( s ).ToLower() == packagexml )
					{
						try
						{
							this.xmldocument = new XmlDocument();
							// With no resolver, loading does not fetch external DTDs or entities.
							this.xmldocument.XmlResolver = null;
							this.XmlDocument.Load( s );
							foundxml = true;
						}
						catch( Exception e )
						{
							LogXmlException( e );
						}
						// Stops at the first name match even if loading it failed, so IsValid
						// reflects only that file.
						break;
					}
				}
				this.IsValid = foundxml;
				return;
			}

			// Entry names include their folder path, so only a package.xml at the archive root
			// matches.
			foreach( object o in this.ZipFile )
			{
				ZipEntry ze = o as ZipEntry;
				if( ze != null && ze.IsFile && ze.Name.ToLower() == packagexml )
				{
					using( Stream fs = Zip.GetStream( this.ZipFile, ze.Name ) )
					{
						try
						{
							this.xmldocument = new XmlDocument();
							this.xmldocument.XmlResolver = null;
							this.xmldocument.Load( fs );
							return;
						}
						catch( Exception exc )
						{
							this.LogXmlException( exc );
						}
					}
				}
			}
			// Reached only when no matching entry loaded successfully.
			this.IsValid = false;
		}

		/// <summary>
		/// XML parse errors keep their own message. Any other exception gets a generic text. Either
		/// way the package becomes invalid.
		/// </summary>
		private void LogXmlException( Exception e )
		{
			this.IsValid = false;
			XmlException xmlex = e as XmlException;
			if( xmlex != null )
			{
				this.Errors.Add( "Error loading XML: " + xmlex.Message );
				return;
			}
			this.Errors.Add( "There was an error loading the XML file." );
		}

		/// <summary>
		/// Reads the root's attributes, then its publisher and content children, matching all names
		/// case-insensitively. Unknown names are ignored, and a repeated attribute or element
		/// overwrites the earlier value.
		/// </summary>
		private void ParseXml()
		{
			if( !this.IsValid )
				return;

			foreach( XmlAttribute xa in this.xmldocument.DocumentElement.Attributes )
			{
				switch( xa.Name.ToLower() )
				{
					case "application":
						this.appname = xa.Value;
						break;
					case "applicationminversion":
						if( !string.IsNullOrEmpty( xa.Value ) )
						{
							try
							{
								// InvariantCulture makes "1.5" parse the same in any locale. A
								// parse failure leaves 0, which Validate then reports as missing.
								this.applicationminversion = float.Parse( xa.Value, CultureInfo.InvariantCulture );
							}
							catch{}
						}
						break;
					case "uniqueid":
						this.uniqueid = xa.Value;
						break;
				}
			}

			foreach( XmlNode childNode in this.xmldocument.DocumentElement.ChildNodes )
			{
				XmlElement childElement = childNode as XmlElement;
				if( childElement == null )
					continue;
				switch( childElement.Name.ToLower() )
				{
					case "publisher":
						foreach( XmlAttribute xa in childElement.Attributes )
						{
							switch( xa.Name.ToLower() )
							{
								case "name":
									this.publishername = xa.Value;
									break;
								case "communitywebsite":
									break;
							}
						}
						break;
					case "content":
						foreach( XmlAttribute xa in childElement.Attributes )
						{
							switch( xa.Name.ToLower() )
							{
								case "title":
									this.contenttitle = xa.Value;
									break;
								case "description":
									this.contentdescription = xa.Value;
									break;
								case "version":
									if( !string.IsNullOrEmpty( xa.Value ) )
									{
										try
										{
											this.contentversion = float.Parse( xa.Value, CultureInfo.InvariantCulture );
										}
										catch{}
									}
									break;
								case "communitywebsite":
									this.contentsamplewebsite = xa.Value;
									break;
								// Images are loaded during parsing, while the archive opened by
								// OpenFile is still available.
								case "thumbfile335x250":
									this.LoadThumbImage( xa.Value );
									break;
								case "iconfile32x32":
									this.LoadIconImage( xa.Value );
									break;
								case "iconfile24x24":
									this.LoadIconImageSmall( xa.Value );
									break;
							}
						}
						foreach( XmlNode contentNode in childElement.ChildNodes )
						{
							XmlElement contentElement = contentNode as XmlElement;
							if( contentElement != null )
								this.ParseContentChild( contentElement );
						}
						break;
				}
			}
		}

		/// <summary>
		/// Creates EngageProperties on the first engageInteraction element. A later one writes into
		/// the same object, overriding only the attributes it carries.
		/// </summary>
		private void ParseContentChild( XmlElement e )
		{
			switch( e.Name.ToLower() )
			{
				case "engageinteraction":
				{
					if( this.engageproperties == null )
					{
						this.engageproperties = new ACPEngageProperties( this );
					}
					foreach( XmlAttribute xa in e.Attributes )
					{
						switch( xa.Name.ToLower() )
						{
							case "interactionswf":
								this.EngageProperties.InteractionSwf = xa.Value;
								break;
							case "interactiontemplate":
								this.EngageProperties.InteractionTemplate = xa.Value;
								break;
							case "minsteps":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										// A value int.Parse rejects keeps the current value, so
										// "ten" leaves MinSteps at 1. The size cases below behave
										// the same way.
										this.EngageProperties.MinSteps = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}
								break;
							case "maxsteps":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										this.EngageProperties.MaxSteps = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}
								break;
							case "maxcontentwidth":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										this.EngageProperties.MaxContentWidth = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}								
								break;
							case "maxcontentheight":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										this.EngageProperties.MaxContentHeight = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}								
								break;
							case "maxmediawidth":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										this.EngageProperties.MaxMediaWidth = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}								
								break;
							case "maxmediaheight":
								if( !string.IsNullOrEmpty( xa.Value ) )
								{
									try
									{
										this.EngageProperties.MaxMediaHeight = int.Parse( xa.Value );
									}
									catch
									{
										
									}
								}								
								break;
							case "defaultmediaposition":
								this.EngageProperties.DefaultMediaPosition = this.ParsePosition( xa.Value );
								break;
							case "supportedmediapositions":
								// Consecutive separators produce empty pieces, which parse to None
								// and add nothing. For example, "Left, Top" splits into "Left", ""
								// and "Top", giving Left | Top.
								string[] positions = xa.Value.Split(
									new char[] { ',', ';', ' ' } );
								Positions supportedpositions = Positions.None;
								foreach( string pos in positions )
								{
									supportedpositions |= this.ParsePosition( pos );
								}
								this.EngageProperties.SupportedMediaPositions = supportedpositions;
								break;
							case "supportscolorschemes":
								// Only "true" in any letter case gives true.
								this.EngageProperties.SupportsColorSchemes = xa.Value.ToLower() == "true";
								break;
							case "supportsinteractiveplayback":
								this.EngageProperties.SupportsInteractivePlayback = xa.Value.ToLower() == "true";
								break;
							case "supportslinearplayback":
								this.EngageProperties.SupportsLinearPlayback = xa.Value.ToLower() == "true";
								break;
							case "supportspresentationplayback":
								this.EngageProperties.SupportsPresentationPlayback = xa.Value.ToLower() == "true";
								break;
						}

					}
					break;
				}
				// Recognised, but no settings are read for it.
				case "presentertemplate":
				{
					break;
				}
			}
		}

		/// <summary>
		/// Matches case-insensitively. Empty or unknown text gives None.
		/// </summary>
		private Positions ParsePosition( string position )
		{
			Positions pos = Positions.None;
			switch( position.ToLower() )
			{
				case "top":
					pos = Positions.Top;
					break;
				case "left":
					pos = Positions.Left;
					break;
				case "bottom":
					pos = Positions.Bottom;
					break;
				case "right":
					pos = Positions.Right;
					break;
			}
			return pos;
		}

		/// <summary>
		/// Wraps the manifest path in a message and clears IsValid. Empty input is ignored.
		/// </summary>
		internal void AddXmlError( string error )
		{
			if( !string.IsNullOrEmpty( error ) )
			{
				string msg = string.Format( "'{0}' value missing from XML.", error );
				this.IsValid = false;
				this.Errors.Add( msg );
			}
		}

		/// <summary>
		/// Checks every required value instead of stopping at the first, so Errors lists all gaps.
		/// It also runs after an earlier failure, when values left at their defaults add further
		/// messages.
		/// </summary>
		private void Validate()
		{
			if( string.IsNullOrEmpty( this.appname ) )
				this.AddXmlError( "communityPackage/application" );
			// A version below 1 includes the default 0 left by a missing or unparseable attribute.
			if( this.applicationminversion < 1 )
				this.AddXmlError( "communityPackage/applicationMinVersion" );
			if( string.IsNullOrEmpty( this.uniqueid ) )
				this.AddXmlError( "communityPackage/uniqueId" );
			if( string.IsNullOrEmpty( this.publishername ) )
				this.AddXmlError( "communityPackage/publisher/name" );
			if( string.IsNullOrEmpty( this.contenttitle ) )
				this.AddXmlError( "communityPackage/content/title" );
			if( string.IsNullOrEmpty( this.contentdescription ) )
				this.AddXmlError( "communityPackage/content/description" );
			if( this.contentversion < 1 )
				this.AddXmlError( "communityPackage/content/version" );
			if( string.IsNullOrEmpty( this.contentsamplewebsite ) )
				this.AddXmlError( "communityPackage/content/communitywebsite" );
			if( this.ThumbNailImage == null )
				this.AddXmlError( "communityPackage/content/thumbFile335x250" );
			else
			{
				Size trueSize = this.ThumbNailImage.Size;
				// A wrong size only adds a message; IsValid is unchanged. A 300x200 thumbnail, for
				// example, is still accepted.
				if( !trueSize.Equals( new Size( 335, 250 ) ) )
					this.Errors.Add( "The communityPackage/content/thumbFile335x250 image is sized " + this.ThumbNailImage.Size.ToString() + "." );
			}

			// The small 24x24 icon is never checked.
			if( this.IconImage == null )
				this.AddXmlError( "communityPackage/content/iconFile32x32" );
			else
			{
				Size trueSize = this.IconImage.Size;
				if( !trueSize.Equals( new Size( 32, 32 ) ) )
					this.Errors.Add( "The communityPackage/content/iconFile32x32 image is sized " + this.IconImage.Size.ToString() + "." );
			}

			if( this.EngageProperties != null )
				this.IsValid = this.IsValid && this.EngageProperties.Validate();
		}


		/// <summary>
		/// Determines if the package folder is readonly.
		/// </summary>
		public bool IsReadOnly
		{
			// A folder is checked recursively and a file by its own attribute. A path that is
			// neither gives false.
			get
			{
				if( Directory.Exists( this.PackagePath ) )
				{
					return this.RecursiveIsReadOnly( this.PackagePath );
				}
				return
					File.Exists( this.PackagePath ) &&
					FileHelper.IsFileReadOnly( this.PackagePath );
			}
		}

		/// <summary>
		/// Determines if a folder is readonly.
		/// </summary>
		/// <param name="folderPath">The folder to check.</param>
		private bool RecursiveIsReadOnly( string folderPath )
		{
			// Depth-first, returning true at the first read-only directory or file found.
			if( Directory.Exists( folderPath ) )
			{
				DirectoryInfo di = new DirectoryInfo( folderPath );
				if( ( di.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
					return true;
				foreach( string file in Directory.GetFiles( folderPath ) )
				{
					if( FileHelper.IsFileReadOnly( file ) )
						return true;
				}
				foreach( string folder in Directory.GetDirectories( folderPath ) )
				{
					if( this.RecursiveIsReadOnly( folder ) )
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the readonly attribute from all files and folders within the folder.
		/// </summary>
		public void MakeWritable()
		{
			// A folder package has the read-only bit cleared recursively, and a package file has
			// it cleared on the file.
			if( Directory.Exists( this.PackagePath ) )
				this.RecursiveMakeWritable( this.PackagePath );
            if (File.Exists(this.PackagePath))
                FileHelper.MakeWriteable(this.PackagePath);
		}

		/// <summary>
		/// Makes a folder and all subfolders and files writeable.
		/// </summary>
		/// <param name="folderPath">The folder to process.</param>
		private void RecursiveMakeWritable( string folderPath )
		{
			if( Directory.Exists( folderPath ) )
			{
				DirectoryInfo di = new DirectoryInfo( folderPath );
				// Clears only the ReadOnly bit and keeps the other attributes.
				di.Attributes = di.Attributes & (~FileAttributes.ReadOnly);
				foreach( string file in Directory.GetFiles( folderPath ) )
				{
					FileHelper.MakeWriteable( file );
				}
				foreach( string folder in Directory.GetDirectories( folderPath ) )
				{
					this.RecursiveMakeWritable( folder );
				}
			}
		}

		#region IComparable Members

		/// <summary>
		/// Orders by title with a culture-sensitive comparison. Any object that is not an ACPInfo
		/// counts as equal. ArrayList.Sort in ACPPackage.GetPackages relies on this.
		/// </summary>
		public int CompareTo( object obj )
		{
			ACPInfo pi = obj as ACPInfo;
			if( pi != null )
			{
				return String.Compare( this.ContentTitle, pi.ContentTitle );
			}
			return 0;
		}

		#endregion
		#region IGridListItem Members

		public bool Selected
		{
			get { return this.selected; }
			set { this.selected = value; }
		}

		/// <summary>
		/// Builds new values on each read. The Delete column shows Selected, which OnItemEvent
		/// updates.
		/// </summary>
		public GridListItemValues Values
		{
			get
			{
				GridListItemValue name = new GridListItemValue( DataIDContentName );
				name.Value = this.ContentTitle;
				GridListItemValue version = new GridListItemValue( DataIDContentVersion );
				version.Value = this.ContentVersion;
				GridListItemValue delete = new GridListItemValue( DataIDDelete );
				delete.Value = this.Selected;

				GridListItemValue[] values = new GridListItemValue[]
				{
					name,
					version,
					delete
				};

				return new GridListItemValues( values );
			}
		}

		/// <summary>
		/// Always none; the setter ignores its value. Visible below behaves the same way and is
		/// always true.
		/// </summary>
		public GridListItemLinkType Link
		{
			get
			{
				return GridListItemLinkType.none;
			}
			set
			{
				;
			}
		}

		public string ID { get { return "ACPInfo"; } }
		public bool Visible
		{
			get
			{
				return true;
			}
			set
			{
				;
			}
		}

		/// <summary>
		/// Only CheckedChanged events carrying a bool update Selected, which keeps it in step with
		/// the Delete column.
		/// </summary>
		public void OnItemEvent( GridListItemValue val, GridListItemEvent eventType, params object[] values )
		{
			if( eventType == GridListItemEvent.CheckedChanged )
			{
				if( val.Value is bool )
					this.Selected = (bool)val.Value;
			}
		}

		#endregion
	}
}
