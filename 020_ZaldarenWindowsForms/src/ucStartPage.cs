/*
 * Hosts a start page whose left column has a create-new link and, optionally, recent templates,
 * whose right column lists recent projects with a browse link, and whose lower band holds a flash
 * movie. Links are built from an MruManager that serves two lists: the normal project list, and a
 * template list reached by temporarily renaming the manager inside
 * BeginTemplateOperation/EndTemplateOperation. Clicks, key presses, drag-and-drop and context-menu
 * commands all end in OpenFile or the delete methods, which raise the NewProject, OpenProject or
 * OnMruListChange events for the host form. Layout is driven by startpoint, which centres the page
 * in the control or ParentRect, and every link position is an offset from it. The flash movie is
 * played from a temp .swf file copied out of resources, and only after the Load handler has set
 * loaded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using Zaldaren.Activation;
using Zaldaren.Resources;
using Zaldaren.IO;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Lib;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Reflection;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Start page that lists recent projects and templates.
	/// </summary>
	[ToolboxItem(false)]
	public class ucStartPage : BaseUserControl
	{
		/// <summary>
		/// Public so the host can reach the dialog; its FileOk handler rejects files whose
		/// extension is not in SupportedFilter.
		/// </summary>
		public OpenFileDialog openFileDialog;
		private CommandContextMenu contextMenu;
		private CommandMenuItem deletemenuItem;
		private CommandMenuItem removemenuItem;
		/// <summary>
		/// Stays null when the player is not installed or cannot be created; every use of it checks
		/// for null first.
		/// </summary>
		private AxShockwaveFlashEx flash;
		private CommandMenuItem EditTemplatemenuItem;
		private System.ComponentModel.Container components;

		public event ChangedEventHandler OnMruListChange;
		public event StartPageEventHandler NewProject;
		public event StartPageEventHandler OpenProject;
		public event StartPageSummaryEventHandler Summary;

		/// <summary>
		/// Delimitor used for accepted file type
		/// </summary>
		char[] m_sep = { ',' };

		/// <summary>
		/// Name of all fonts used in the pane
		/// </summary>
		string m_TextFontName = "Tahoma";

		/// <summary>
		/// Empty until the host sets DefaultProjectsFolder, so the MruManager is first built with
		/// an empty projects folder.
		/// </summary>
		string defaultprojectsfolder = string.Empty;

		/// <summary>
		/// The path to the running application used for registry entries.
		/// </summary>
		string apppath = "";
		string appname = "";

		/// <summary>
		/// The sub folder where the start page lives
		/// </summary>
		string applicationlanguage = "en";

		/// <summary>
		/// The major version number of the current main form.
		/// </summary>
		int versionmajor = 1;
		/// <summary>
		/// Dialog filters; FilterIndex is later set to 2, so each filter string should have at
		/// least two entries for that index to select the second one.
		/// </summary>
		string openfilter = "All files (*.*)|*.*";
		string openfilternotemplates = string.Empty;
		string defaultextnotemplates = string.Empty;
		string openfiltertemplates = "All files (*.*)|*.*";

		/// <summary>
		/// The file types that are accepted
		/// </summary>
		string supportedfilter = ".story,.st";
		/// <summary>
		/// Kept with the leading '*', which IsTemplate trims before comparing to a real extension.
		/// </summary>
		string defaultext = "*.story";
		string defaultexttemplate = "*.st";
		string initialfolder = string.Empty;

		/// <summary>
		/// Captions fetched from resources when the instance is created; the matching setters only
		/// repaint.
		/// </summary>
		string openrecenttext = ResStrings.GetResourceString("openrecent");
		string createnewtext = ResStrings.GetResourceString("createnew");
		string recenttemplatestext = ResStrings.GetResourceString("recenttemplates");

		/// <summary>
		/// Image list used to display the icons of each file type when displaying files
		/// </summary>
		ImageList linkimages = new ImageList();

		/// <summary>
		/// List of recent project buttons
		/// </summary>
		ArrayList recentbuttonslist = new ArrayList();

		/// <summary>
		/// List of template buttons
		/// </summary>
		ArrayList recenttemplateslist = new ArrayList();

		/// <summary>
		/// The file dialog view mode
		/// </summary>
		VisualStyles.ViewMode viewmode = VisualStyles.ViewMode.List;

		/// <summary>
		/// MRU Manager
		/// </summary>
		MruManager mruManager;
		/// <summary>
		/// Full path of the .swf currently written to disk; replaced and deleted whenever a new
		/// stream is extracted.
		/// </summary>
		string tempflashfilename = string.Empty;
		string tempfolderpath = string.Empty;


		/// <summary>
		/// Top-left corner of the centred page; every offset below is added to it, so moving it
		/// moves all links together.
		/// </summary>
		Point startpoint = new Point(0, 0);
		Point newoffset = new Point(45, 150);
		Point templatesoffset = new Point(45, 215);
		/// <summary>
		/// Right-column position of the recent-project links; for example with startpoint (139, 76)
		/// the first link lands at (530, 230).
		/// </summary>
		Point openoffset = new Point(369, 154);
		Point linkstartpos = new Point(391, 154);

        /// <summary>
        /// When empty, UpdateStartPos centres against this control's own client area instead.
        /// </summary>
        Rectangle parentrect = Rectangle.Empty;

		Color fontcolor = Color.FromArgb(69, 69, 69);
		Font topicsfont = new Font("Tahoma", 8.25f, FontStyle.Bold);

		/// <summary>
		/// Constructor
		/// </summary>
		public ucStartPage():this(string.Empty)
		{
		}
		/// <summary>
		/// Browse link shown under the recent projects; its FileName stays empty, which DoEvent
		/// treats as "show the open dialog".
		/// </summary>
		LinkLabelPanel openlinklabel = new LinkLabelPanel();
        LinkLabelPanel opentemplatelinklabel = new LinkLabelPanel();
		LinkLabelPanel newlabel = new LinkLabelPanel();
		/// <summary>
		/// Constructor
		/// pass in the path to the temp folder from the Application
		/// </summary>
        /// <param name="tempfolder"></param>
		public ucStartPage(string tempfolder)
		{

			// Stored before InitializeComponent and GetImages, because GetImages already extracts
			// the trial .swf into this folder.
			tempfolderpath = tempfolder;
			InitializeComponent();

			// Needed before any painting because OnPaintBackground fills the whole client area
			// with a gradient each time.
			EnableDoubleBuffering();
			GetImages();
			// Creation can throw on machines without a working player; the catch keeps the page
			// usable without the movie.
			if (flash == null)
			{
				try
				{
					if (AxShockwaveFlashEx.IsInstalled)
						flash = new AxShockwaveFlashEx();
				}
				catch
				{
					flash = null;
				}
			}
			if (flash != null)
				flash.Parent = this;
			// Version and description come from the entry assembly; if the executable cannot be
			// found the defaults (major 1, minor 0, empty name) are kept.
			if (System.IO.File.Exists(System.Windows.Forms.Application.ExecutablePath))
			{
				FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(AssemblyEx.GetEntryAssembly().Location);
				versionmajor = fvi.FileMajorPart;
				versionminor = fvi.FileMinorPart;
				apppath = Application.ExecutablePath;
				appname = fvi.FileDescription;
			}
			// Must follow the version lookup because the manager keys its stored list on
			// application name and version.
			mruManager = new MruManager(apppath, appname, versionmajor, versionminor, DefaultProjectsFolder);
			// Restores the dialog view mode saved the last time a file was picked.
			viewmode = RegistryManager.GetViewMode(appname, versionmajor, versionminor, "SETTINGS");

			//add the event handlers for dragdrop
			DragEnter += new DragEventHandler(ucStartPage_DragEnter);
			DragDrop += new DragEventHandler(ucStartPage_DragDrop);

			// The create-new link sends its click to New_LinkClicked, which matches it by
			// reference and opens an empty project.
			newlabel.Click += new EventHandler(New_LinkClicked);
			newlabel.Image = newimage;
			newlabel.Parent = this;
			newlabel.Left = 33;
			newlabel.Top = 150;
			newlabel.TabIndex = 0;
			// Only the image and mouse handler are set here; text, position and parent are set
			// each time AddRecentButtons runs.
			openlinklabel.Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.Folder16);
			openlinklabel.MouseUp += new MouseEventHandler(LinkLabelPanelMouseUp);
		}

		/// <summary>
		/// Frees images, the popup and the child links, and removes the temp .swf from disk.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DragEnter -= new DragEventHandler(ucStartPage_DragEnter);
				DragDrop -= new DragEventHandler(ucStartPage_DragDrop);
				if (gradientbackground != null)
				{
					gradientbackground.Dispose();
					gradientbackground = null;
				}
				if (templateimage != null)
				{
					templateimage.Dispose();
					templateimage = null;
				}
				if (startpagebg != null)
				{
					startpagebg.Dispose();
					startpagebg = null;
				}
				if (icon16 != null)
				{
					icon16.Dispose();
					icon16 = null;
				}
				if (smalllock != null)
				{
					smalllock.Dispose();
					smalllock = null;
				}
				if (openlinklabel != null)
				{
					openlinklabel.Dispose();
					openlinklabel = null;
				}
				if (flash != null)
				{
					flash.Dispose();
					flash = null;
				}
				if (popup != null)
				{
					popup.CancelPopup();
					popup.Dispose();
					popup = null;
				}
				if (topicsfont != null)
				{
					topicsfont.Dispose();
					topicsfont = null;
				}
				if(File.Exists(tempflashfilename))
					File.Delete(tempflashfilename);
                if (newlabel != null)
                {
                    newlabel.Dispose();
                    newlabel = null;
                }
                if (opentemplatelinklabel != null)
                {
                    opentemplatelinklabel.Dispose();
                    opentemplatelinklabel = null;
                }
				// Removes the temp .swf while ignoring delete errors.
				DeleteTempFlashFile();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.contextMenu = new Zaldaren.Windows.Forms.CommandContextMenu();
			this.removemenuItem = new Zaldaren.Windows.Forms.CommandMenuItem();
			this.deletemenuItem = new Zaldaren.Windows.Forms.CommandMenuItem();
			this.EditTemplatemenuItem = new Zaldaren.Windows.Forms.CommandMenuItem();		
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.removemenuItem,
																						 this.deletemenuItem,
																						 this.EditTemplatemenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// removemenuItem
			// 
			this.removemenuItem.Image = null;
			this.removemenuItem.Index = 0;
			this.removemenuItem.OwnerDraw = true;
			this.removemenuItem.Text = "Remove from list";
			this.removemenuItem.Click += new System.EventHandler(this.removemenuItem_Click);
			// 
			// deletemenuItem
			// 
			this.deletemenuItem.Image = null;
			this.deletemenuItem.Index = 1;
			this.deletemenuItem.OwnerDraw = true;
			this.deletemenuItem.Text = "Delete from system";
			this.deletemenuItem.Click += new System.EventHandler(this.deletemenuItem_Click);
			// 
			// EditTemplatemenuItem
			// 
			this.EditTemplatemenuItem.Index = 2;
			this.EditTemplatemenuItem.Text = "Edit Template";
			this.EditTemplatemenuItem.Click += new System.EventHandler(this.EditTemplatemenuItem_Click);
			// 
			// ucStartPage
			// 
			this.AllowDrop = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "ucStartPage";
			this.Size = new System.Drawing.Size(722, 548);
			this.Load += new System.EventHandler(this.ucStartPage_Load);
		}
#endregion


		/// <summary>
		/// Only returns appname, with no version added.
		/// </summary>
		string AppNameVersionText
		{
			get
			{
				return appname;
			}
		}
		/// <summary>
		/// Font name for all subsequent TextObjects 
		/// will be based on this font
		/// </summary>
		string FontName
		{
			get { return m_TextFontName; }
			set
			{
				m_TextFontName = value;
				InvalidateBackGround();
			}
		}

		public Image GetSmallLock()
		{
			return smalllock;
		}
		bool showtemplates = false;
		/// <summary>
		/// Turning it on lays out the template browse link and builds the template list; the setter
		/// does nothing when the value is unchanged.
		/// </summary>
		public bool ShowTemplates
		{
		
			get{return showtemplates;} 
			set
			{
				if(showtemplates != value)
				{
					showtemplates = value;
					UpdateTemplateShowTemplates();
				}
			}
		}
		public string CreateNewLinkText
		{
			set
			{
				newlabel.Text = value;
			}
		}
		/// <summary>
		/// Get the default location for projects that are viewed in the right pane of the start page.
		/// </summary>
		public string DefaultProjectsFolder
		{
			get
			{
				return defaultprojectsfolder;
			}
			set
			{
				// Guarded because the setter can run before the constructor creates the manager.
				if(defaultprojectsfolder != value)
				{
					defaultprojectsfolder = value;
					if (mruManager != null)
					{
						mruManager.AppProjectsFolder = value;
						ReloadMru();
					}
				}
			}
		}

		/// <summary>
		/// Joins the stored file names with commas, for example two entries a.story and b.story
		/// give "a.story,b.story"; an empty list gives "".
		/// </summary>
		public string MruListString
		{
			get
			{
				string s = "";
				for (int i = 0; i < mruManager.Count; i++)
				{
					if (s.Length != 0)
						s += "," + mruManager.FileNameAtPos(i);
					else
						s = mruManager.FileNameAtPos(i);
				}
				return s;
			}
		}

		/// <summary>
		/// Setting it also updates the manager, so it must not run before construction finishes.
		/// </summary>
		public string ApplicationPath
		{
			get{return apppath;}
			set
			{
				apppath = value;
				mruManager.ApplicationPath = value;
			}
		}
		/// <summary>
		/// Private; set through StartPageApplication and used as the key for registry settings and
		/// MRU storage.
		/// </summary>
		string ApplicationName
		{
			get { return appname; }
			set
			{
				appname = value;
				mruManager.ApplicationName = value;
			}
		}
		public string ApplicationLanguage
		{
			get{return applicationlanguage;}
			set
			{
				applicationlanguage = value;
				ReloadFlash();
			}
		}
		StartPageApp startpageapp;
		/// <summary>
		/// Each known value maps to a fixed application name; any value outside the switch keeps
		/// the previous name.
		/// </summary>
		public StartPageApp StartPageApplication
		{
			get { return startpageapp; }
			set
			{
				startpageapp = value;
				switch (startpageapp)
				{
					case StartPageApp.spNotset:
						ApplicationName = "";
						break;
					case StartPageApp.spRR:
						ApplicationName = "ENGAGE";
						break;
					case StartPageApp.spAP:
						ApplicationName = "PRESENTER";
						break;
					case StartPageApp.spEX:
						ApplicationName = "STORYLINE";
						break;
					case StartPageApp.spQM:
						ApplicationName = "QUIZMAKER";
						break;
                    case StartPageApp.spNM:
                        ApplicationName = "NORMANDY";
                        break;
				}
				// The name changes the registry key, so the saved dialog view mode is read again
				// after the movie reload.
				ReloadFlash();
				viewmode = RegistryManager.GetViewMode(ApplicationName, versionmajor, versionminor, "SETTINGS");
			}
		}

		/// <summary>
		/// Existing recent-project links are disposed because they describe the old version's list;
		/// UpdateUI rebuilds them.
		/// </summary>
		public int ApplicationVersionMajor
		{
			get{return versionmajor;}
			set
			{
				versionmajor = value;
				ClearRescentList();
				mruManager.AppVersionMajor = value;
				InvalidateBackGround();
				ReloadFlash();
			}
		}
		/// <summary>
		/// Walks backwards so disposing each link does not disturb the indices still to visit.
		/// </summary>
		private void ClearRescentList()
		{
			for (int i = recentbuttonslist.Count - 1; i > -1; i--)
			{
				((LinkLabelPanel)recentbuttonslist[i]).Dispose();
			}
			recentbuttonslist.Clear();
		}
		int versionminor = 0;
		public int ApplicationVersionMinor
		{	
			get{return versionminor;}
			set
			{
				versionminor = value;
				mruManager.AppVersionMinor = value;
				InvalidateBackGround();
				ReloadFlash();
			}
		}
		int versionbuild = 0;
		public int ApplicationVersionBuild
		{	
			get{return versionbuild;}
			set
			{
				versionbuild = value;
				InvalidateBackGround();
			}
		}

		RegistrationType registrationtype;
		/// <summary>
		/// Trial selects the evaluation movie and the trial remote path; Enterprise disables the
		/// web check entirely.
		/// </summary>
		public RegistrationType RegistrationType
		{	
			get{return registrationtype;}
			set
			{
				if(registrationtype != value)
				{
					registrationtype = value;
					ReloadFlash();
				}
			}
		}
		public string OpenFilter
		{
			get{return openfilter;}
			set{openfilter = value;}
		}
		public string OpenFilterNoTemplates
		{
			get{return openfilternotemplates;}
			set{openfilternotemplates = value;}
		}
		
		public string DefaultExtNoTemplates
		{
			get{return defaultextnotemplates;}
			set{defaultextnotemplates = value;}
		}

		public string OpenFilterTemplates
		{
			get{return openfiltertemplates;}
			set{openfiltertemplates = value;}
		}
		public string SupportedFilter
		{	
			get{return supportedfilter;}
			set{supportedfilter = value;}
		}

		public string DefaultExt
		{	
			get{return defaultext;}
			set{defaultext = value;}
		}
		public string DefaultextTemplate
		{	
			get{return defaultexttemplate;}
			set{defaultexttemplate = value;}
		}
		/// <summary>
		/// The getter reads the registry on every call and falls back to the default project folder
		/// when nothing is stored.
		/// </summary>
		public string InitialFolder
		{	
			get
            {
                initialfolder = RegistryManager.GetString(ApplicationName, versionmajor, versionminor, "SETTINGS", "StartPageInitialFolder");
				if (string.IsNullOrEmpty(initialfolder))
				{
					initialfolder = Zaldaren.IO.ProjectFolder.DefaultFolder;
				}
				return initialfolder;
			}
			set
			{
				initialfolder = value;
				// Empty values update the field but are never written, so a stored folder cannot
				// be cleared this way.
				if (!string.IsNullOrEmpty(value))
				{
					RegistryManager.SetString(ApplicationName, versionmajor, versionminor, "SETTINGS", "StartPageInitialFolder", value);
				}
			}
		}

		public string OpenRecentText
		{
			get { return openrecenttext; }
			set
			{
				openrecenttext = value;
				InvalidateBackGround();
			}
		}

		public string CreateNewText
		{
			get { return createnewtext; }
			set
			{
				createnewtext = value;
				InvalidateBackGround();
			}
		}

		public string RecentTemplatesText
		{
			get { return recenttemplatestext; }
			set
			{
				recenttemplatestext = value;
				InvalidateBackGround();
			}
		}

		/// <summary>
		/// Add an icon to the image list for the file type icons.
		/// </summary>
		/// <param name="image"></param>
		public void AddLinkIcon(System.Drawing.Image image)
		{
			// Added icons are used only when GetImageIndexFromSummary returns a valid index.
			linkimages.Images.Add(image);
			UpdateIcons(recentbuttonslist);
		}

		/// <summary>
		/// Reload MRU list 
		/// </summary>
		public void ReloadMru()
		{
			// Rereads the stored list; the links change only when UpdateUI runs next.
			if(mruManager != null)
				mruManager.RefreshList();
		}
		
		/// <summary>
		/// Return file name at specified position 
		/// in currently used list
		/// </summary>
		/// <param name="pos">Position</param>
		/// <returns>Project name</returns>
		public string DisplayFileNameAtPos(int pos)
		{
			return mruManager.DisplayFileNameAtPos(pos);
		}
		/// <summary>
		/// Add new file to Mru
		/// Used for opening custom files 
		/// that don't use MruManager
		/// </summary>
		/// <param name="FileName">Project path</param>
		public void AddFile(string FileName)
		{
			mruManager.Add(FileName);
		}

		/// <summary>
		/// Stores the path in the template list; the rename in BeginTemplateOperation directs Add
		/// there and keeps OnMruListChange quiet.
		/// </summary>
		public void AddTemplate(string FileName)
		{
            BeginTemplateOperation();
            try
            {
                mruManager.Add(FileName);
            }
            finally
            {
                EndTemplateOperation();
            }
			// Runs after EndTemplateOperation; AddRecentTemplates switches to the template list
			// again by itself.
			AddRecentTemplates();
		}

		/// <summary>
		/// Allows you to pass in a file to be opened
		/// </summary>
		/// <param name="FileName"></param>
		public void OpenFile(string FileName)
		{
			OpenFile(FileName,false);
		}

		/// <summary>
		/// Null or empty name means "create a blank project"; newfromfile means "create a new
		/// project based on this file" rather than open it.
		/// </summary>
		public void OpenFile(string FileName, bool newfromfile)
		{
			if(string.IsNullOrEmpty(FileName))
			{
				if(NewProject != null)
					NewProject(this, new StartPageEventArgs(string.Empty));
				return;
			}
			if (newfromfile)
			{
				if (File.Exists(FileName))
				{
					if (NewProject != null)
						NewProject(this, new StartPageEventArgs(FileName));
					// Opening or basing a project on a template also moves it to the template
					// list.
					if (IsTemplate(FileName))
						AddTemplate(FileName);
				}
				// A missing file in new-from-file mode is ignored silently, unlike the normal open
				// path below, which shows a message.
				return;
			}
			if (File.Exists(FileName))
			{
				if (OpenProject != null)
					OpenProject(this, new StartPageEventArgs(FileName));
				if (IsTemplate(FileName))
					AddTemplate(FileName);
			}
			else
				MessageBoxEx.Show(string.Format(StockResources.GetString(StockStrings.FileNotFoundFormat), FileName, "\r\n"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Nesting counter: the control stays disabled until every Suspend has a matching Resume.
		/// </summary>
		int suspendcount = 0;
		public void Suspend()
		{
			suspendcount++;
			if (suspendcount > 0)
				this.Enabled = false;
		}
		public void Resume()
		{
			suspendcount--;
			// A Resume without a matching Suspend leaves the count negative and throws.
			if (suspendcount < 0)
				throw new InvalidOperationException("Unpaired Suspend - Resume");
			if (suspendcount == 0)
				this.Enabled = true;
		}
		public bool Suspended
		{
			get
			{
				return suspendcount > 0;
			}
		}
		/// <summary>
		/// Gets or sets the number of MRU entries
		/// </summary>
		public int MaxMRUCount
		{
			// Passed straight to the manager; AddRecentButtons still shows at most 9 links and
			// AddRecentTemplates at most 5.
			get { return mruManager.RememberCount; }
			set { mruManager.RememberCount = value; }
		}

		/// <summary>
		/// Get all MRU list values
		/// </summary>
		/// <returns>Array of string values representing list values</returns>
		public string[] MruListValues()
		{
			// Index order follows the manager's positions, 0 first.
			string[] strResult = new string[mruManager.Count];
			for (int i = 0; i < mruManager.Count; i++)
				strResult.SetValue(mruManager.FileNameAtPos(i), i);
			return strResult;
		}

		/// <summary>
		/// Returns false when the user cancels; otherwise the chosen file goes through the normal
		/// open path.
		/// </summary>
		public bool ShowOpenDialog()
		{
			string s = string.Empty;
			if (DoOpenDialog(ref s, null))
			{
				OpenFile(s, false);
				return true;
			}
			return false;
		}

		public string GetMruEntyAtPos(int index)
		{
			return mruManager.FileNameAtPos(index);
		}

		#region UI
		/// <summary>
		/// Recomputes startpoint first so the browse link and template links are placed against the
		/// current centre.
		/// </summary>
		private void UpdateTemplateShowTemplates()
		{
			UpdateStartPos();
			opentemplatelinklabel.Visible = this.ShowTemplates;
			opentemplatelinklabel.Image = StockResources.GetSharedImage(StockImages.Folder16);
			opentemplatelinklabel.Text = ResStrings.GetResourceString("browse");
			// Removing before adding keeps a single handler no matter how often the setting
			// toggles.
			opentemplatelinklabel.Click -= new EventHandler(opentemplatelinklabel_Click);
			opentemplatelinklabel.Click += new EventHandler(opentemplatelinklabel_Click);
			opentemplatelinklabel.Parent = this;
			opentemplatelinklabel.Left = startpoint.X + templatesoffset.X;
			opentemplatelinklabel.Top = startpoint.Y + templatesoffset.Y + 27;
			AddRecentTemplates();
			RepositionLinks();
		}

		private void InvalidateBackGround()
		{
			this.Invalidate();
		}

		private void EnableDoubleBuffering()
		{
			// Set the value of the double-buffering style bits to true.
			this.SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
		}
		/// <summary>
		/// Picks a fallback image: Doc14x18 if set, else Doc16, else the executable's first icon
		/// drawn into a 16x16 bitmap; with none available the links keep their images.
		/// </summary>
		private void UpdateIcons(ArrayList list)
		{
			System.Drawing.Image image = null;
			if (ZaldarenApplication.Doc14x18 != null)
				image = ZaldarenApplication.Doc14x18;
			else if (ZaldarenApplication.Doc16 != null)
				image = ZaldarenApplication.Doc16;
			else
			{
				// fall back to using the applications icon if the two above are null
				Icon icon = IconHelper.ExtractIcon(1, Application.ExecutablePath, 16, 16);
				if (icon != null)
				{
					image = new Bitmap(icon.Width, icon.Height);
					using (Graphics g = Graphics.FromImage(image))
					{
						g.DrawIconUnstretched(icon, new Rectangle(0, 0, icon.Width, icon.Height));
					}
				}
			}
			if (image != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// GetImageIndexFromSummary returns -1 for every name, so each link here
					// receives the fallback image.
					int imageindex = GetImageIndexFromSummary(((LinkLabelPanel)list[i]).FileName);
					if ((imageindex != -1) && (imageindex <= linkimages.Images.Count) && (linkimages.Images.Count > 0))
						((LinkLabelPanel)list[i]).Image = linkimages.Images[imageindex];
					else
						((LinkLabelPanel)list[i]).Image = image;
				}
			}
		}

		/// <summary>
		/// Reuses existing links by index, creates new ones as needed, and stacks them 25 pixels
		/// apart starting at linkstartpos.
		/// </summary>
		private void AddRecentButtons()
		{
			int y = linkstartpos.Y + startpoint.Y;
			int x = linkstartpos.X + startpoint.X;
			LinkLabelPanel lb = null;
			int tabindex = 0;
			if (mruManager == null)
				return;

			for (int i = 0; i < mruManager.RememberCount; i++)
			{
				// Caps the visible list at 9 entries (indices 0 to 8), whatever RememberCount
				// says.
				if (i > 8)
					break;
				// An empty display name marks an unused slot; a link left at that index is
				// disposed and removed.
				if (mruManager.DisplayFileNameAtPos(i).Length == 0)
				{
					if (i < recentbuttonslist.Count && recentbuttonslist.Count > 0)
					{
						lb = ((LinkLabelPanel)recentbuttonslist[i]);
						lb.Dispose();
						recentbuttonslist.RemoveAt(i);
						continue;
					}
					continue;
				}
				if (i < recentbuttonslist.Count && recentbuttonslist.Count > 0)
					lb = ((LinkLabelPanel)recentbuttonslist[i]);
				else
				{
					// New links get hover, click, keyboard and context-menu handlers once, when
					// created; reused links keep theirs.
					lb = new LinkLabelPanel();
					int imageindex = GetImageIndexFromSummary(mruManager.FileNameAtPos(i));
					if ((imageindex != -1) && (imageindex < linkimages.Images.Count))
						lb.Image = linkimages.Images[imageindex];
					else
						lb.Image = ZaldarenApplication.Doc14x18;
					lb.MouseHover += new System.EventHandler(LabelExMouseHover);
					lb.MouseLeave += new System.EventHandler(LabelExMouseLeave);
					lb.MouseUp += new MouseEventHandler(LinkLabelPanelMouseUp);
					lb.KeyDown += new KeyEventHandler(lb_KeyDown);
					lb.ContextMenu = contextMenu;
					recentbuttonslist.Add(lb);
				}

				lb.Text = mruManager.DisplayFileNameAtPos(i);
				lb.Top = y;
				lb.Left = x;
				y = y + 25;
				lb.Parent = this;
				// Narrows a link that would run past the page image's right edge, leaving an
				// 8-pixel margin.
				if (startpagebg != null && (lb.Left + lb.Width > startpoint.X + startpagebg.Width))
					lb.Width = startpoint.X + startpagebg.Width - lb.Left - 8;
				lb.FileName = mruManager.FileNameAtPos(i);
				tabindex = i + 1;
				lb.TabIndex = tabindex;
			}
			// The browse link follows the last project link; with 9 entries it sits 9 × 25 = 225
			// pixels below the first.
			openlinklabel.TabIndex = tabindex + 1;
			openlinklabel.Top = y;
			openlinklabel.Text = ResStrings.GetResourceString("browse");
			openlinklabel.Left = startpoint.X + linkstartpos.X;
			openlinklabel.Parent = this;
			if (flash != null)
				flash.TabIndex = tabindex + 2;
			UpdateIcons(recentbuttonslist);
		}

        /// <summary>
        /// Unsubscribing first keeps template changes from raising OnMruListChange; the rename
        /// points the manager at the template list.
        /// </summary>
        private void BeginTemplateOperation()
        {
            // Every call must be paired with EndTemplateOperation (the callers use try/finally),
            // or the manager stays on the template list.
            mruManager.MruListChanged -= new ChangedEventHandler(ListChanged);
            mruManager.MruName = "Templates_MRU";
        }

        private void EndTemplateOperation()
        {
            mruManager.ResetMruNameToDefault();
            // Re-adding here means the handler is attached once per completed template operation.
            mruManager.MruListChanged += new ChangedEventHandler(ListChanged);
        }

		/// <summary>
		/// Same reuse-by-index scheme as AddRecentButtons, but on the template list, in the left
		/// column, capped at 5 entries.
		/// </summary>
		private void AddRecentTemplates()
		{
			if (!showtemplates)
				return;
			// The first template link sits 27 pixels below the template arrow image drawn at
			// templatesoffset.
			int y = startpoint.Y + templatesoffset.Y + 27;
			int x = startpoint.X + newoffset.X;
			LinkLabelPanel lb = null;
			int tabindex = 0;
			if (mruManager == null)
				return;
            BeginTemplateOperation();
            try
            {
                for (int i = 0; i < mruManager.RememberCount; i++)
                {
                    // Shows at most 5 templates (indices 0 to 4).
                    if (i > 4)
                        break;
                    if (mruManager.DisplayFileNameAtPos(i).Length == 0)
                    {
                        if (i < recenttemplateslist.Count && recenttemplateslist.Count > 0)
                        {
                            lb = ((LinkLabelPanel)recenttemplateslist[i]);
                            lb.Dispose();
                            recenttemplateslist.RemoveAt(i);
                            continue;
                        }
                        continue;
                    }
                    if (i < recenttemplateslist.Count && recenttemplateslist.Count > 0)
                        lb = ((LinkLabelPanel)recenttemplateslist[i]);
                    else
                    {
                        lb = new LinkLabelPanel();
                        int imageindex = GetImageIndexFromSummary(mruManager.FileNameAtPos(i));
                        if ((imageindex != -1) && (imageindex < linkimages.Images.Count))
                            lb.Image = (linkimages.Images[imageindex]);
                        else
                            lb.Image = null;
                        lb.ContextMenu = contextMenu;
                        lb.MouseHover += new System.EventHandler(LabelExMouseHover);
                        lb.MouseLeave += new System.EventHandler(LabelExMouseLeave);
                        lb.MouseUp += new MouseEventHandler(lb_MouseUp);
                        lb.KeyDown += new KeyEventHandler(lb_KeyDownNew);
                        recenttemplateslist.Add(lb);
                    }

                    lb.Text = mruManager.DisplayFileNameAtPos(i);
                    lb.Top = y;
                    lb.Left = x;
                    y = y + 25;
                    lb.Parent = this;
                    if (startpagebg != null && (lb.Left + lb.Width > startpoint.X + startpagebg.Width))
                        lb.Width = startpoint.X + startpagebg.Width - lb.Left - 8;
                    lb.FileName = mruManager.FileNameAtPos(i);
                    lb.TabIndex = tabindex;
                }
                // With templates listed, the browse link follows the last one; otherwise it takes
                // the first template slot.
                opentemplatelinklabel.Top = recenttemplateslist.Count > 0 && ShowTemplates ? y : startpoint.Y + templatesoffset.Y + 27;
                UpdateIcons(recenttemplateslist);
            }
            finally
            {
                EndTemplateOperation();
            }
		}

		/// <summary>
		/// Returns -1 whatever the file name, so no entry in linkimages is ever chosen through it.
		/// </summary>
		private static int GetImageIndexFromSummary(string FileName)
		{
			int imageindex = -1;
			return imageindex;
		}

		/// <summary>
		/// Rebuilds both link columns from the manager; called when the control becomes visible and
		/// after deletions.
		/// </summary>
		private void UpdateUI()
		{
			AddRecentButtons();
			AddRecentTemplates();
		}
		#endregion

		#region handlers


		/// <summary>
		/// Forwards the manager's change notification with the manager as sender.
		/// </summary>
		private void ListChanged(object sender, EventArgs e)
		{
			if (OnMruListChange != null)
				OnMruListChange(sender, e);
		}
		/// <summary>
		/// Get path to the file to open
		/// </summary>
		/// <returns>File path</returns>
		private string GetFileToOpen(int val)
		
		{
			int t = val;
			switch (t)
			{
				// 0 uses the full filter, 1 the filter without templates, 2 the template filter;
				// any other value keeps the previous filter and extension.
				case 0:
					openFileDialog.Filter = this.OpenFilter;
					openFileDialog.FilterIndex = 2;
					openFileDialog.DefaultExt = DefaultExt;
					break;
				case 1:
					openFileDialog.Filter = this.OpenFilterNoTemplates;
					openFileDialog.FilterIndex = 2;
					openFileDialog.DefaultExt = DefaultExtNoTemplates;
					break;
				case 2:
					openFileDialog.Filter = this.OpenFilterTemplates;
					openFileDialog.FilterIndex = 2;
					openFileDialog.DefaultExt = DefaultextTemplate;
					break;
			}
			// The chosen folder is saved back through the InitialFolder setter, so the next dialog
			// opens there.
			openFileDialog.InitialDirectory = InitialFolder;
			

			openFileDialog.Multiselect = false;
			// viewmode is passed by reference so the dialog can return the user's view choice,
			// which is then saved.
			if (VisualStyles.Dialog.ShowDialog(openFileDialog, ref viewmode) == DialogResult.OK)
			{
				RegistryManager.SaveViewMode(ApplicationName, versionmajor, versionminor, "SETTINGS", viewmode);
				InitialFolder = Path.GetDirectoryName(openFileDialog.FileName);
				return openFileDialog.FileName;
			}
			return string.Empty;
		}


		/// <summary>
		/// Shows the open dialog with the project filter, or the template filter when called from
		/// the template browse link; true only on OK.
		/// </summary>
		private bool DoOpenDialog(ref string openfilename, object sender)
		{
			openFileDialog.Filter = this.openfilter;
			openFileDialog.DefaultExt = this.defaultext;
			openFileDialog.InitialDirectory = InitialFolder;

			openFileDialog.Multiselect = false;
			// FilterIndex is 1-based, so 2 preselects the second filter entry; the template case
			// below selects the first.
			openFileDialog.FilterIndex = 2;
			if (sender == opentemplatelinklabel &&
				!string.IsNullOrEmpty(defaultexttemplate))
			{
				openFileDialog.Filter = this.openfiltertemplates;
				openFileDialog.DefaultExt = defaultexttemplate;
				openFileDialog.FilterIndex = 1;
			}
			if (VisualStyles.Dialog.ShowDialog(openFileDialog, ref viewmode) == DialogResult.OK)
			{
				RegistryManager.SaveViewMode(ApplicationName, versionmajor, versionminor, "SETTINGS", viewmode);
				openfilename = openFileDialog.FileName;
				InitialFolder = Path.GetDirectoryName(openfilename);
				return true;
			}
			return false;
		}
		/// <summary>
		/// File has been selected
		/// Check the filetype
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void openFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the event keeps the dialog open, so a rejected file never reaches the
			// caller.
			if (File.Exists(openFileDialog.FileName))
			{
				string extSelected = Path.GetExtension(openFileDialog.FileName);
				Array arrExt = supportedfilter.Split(m_sep);
				for (int i = 0; i < arrExt.Length; i++)
				{
					string ext = arrExt.GetValue(i).ToString();
					// Case-insensitive, so ".STORY" matches the supported entry ".story"; entries
					// must include the dot to match GetExtension output.
					if (String.Compare(ext, extSelected, true) == 0)
					{
						e.Cancel = false;
						return;
					}
				}
			}
			e.Cancel = true;
			MessageBoxEx.Show(string.Format(ResStrings.GetResourceString("filecannotbeopendby"), ApplicationName), ResStrings.GetResourceString("information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Space or Enter on a template link acts like a click.
		/// </summary>
		private void lb_KeyDownNew(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
			{
				New_LinkClicked(sender, e);
			}
		}

		private void lb_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				New_LinkClicked(sender, e);
			}
		}
		/// <summary>
		/// The create-new link opens a blank project; any other link opens the file path it holds.
		/// </summary>
		private void New_LinkClicked(object sender, System.EventArgs e)
		{
			if (sender == newlabel)
			{
				OpenFile(string.Empty);
			}
			else if (sender == opentemplatelinklabel)
			{
				OpenFile(opentemplatelinklabel.FileName);
			}
			else
				OpenFile(((LinkLabelPanel)sender).FileName);
		}

		/// <summary>
		/// Deletes and item from the recent and template ticky lists
		/// </summary>
		/// <param name="filename"></param>
		public void DeleteProjectFromMru(string filename)
		{
			// Templates are removed from the template list with notifications suppressed; normal
			// projects raise OnMruListChange explicitly after removal.
			if (IsTemplate(filename))
			{
                BeginTemplateOperation();
                try
                {
                    mruManager.Delete(filename);
                }
                finally
                {
                    EndTemplateOperation();
                }
			}
			else
			{
				mruManager.Delete(filename);
				if (OnMruListChange != null)
					OnMruListChange(this, EventArgs.Empty);
			}
			// Rebuilds both columns so the removed entry's link disappears.
			UpdateUI();
		}
		/// <summary>
		/// Delete the selected project from the mru list
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void removemenuItem_Click(object sender, EventArgs e)
		{
			// SourceControl is the link the menu was opened on; other controls are ignored.
			if (contextMenu.SourceControl is LinkLabelPanel)
			{
				string filename = ((LinkLabelPanel)contextMenu.SourceControl).FileName;
				DeleteProjectFromMru(filename);
			}
		}
		public static void ShowFileInUse()
		{
			MessageBoxEx.Show(ResStrings.GetResourceString("cannotdeletefile"),
								ResStrings.GetResourceString("errordeletingfile"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		/// <summary>
		/// Delete the selected project from the file system.
		/// </summary>
		/// <param name="filename"></param>
		public void DeleteProject(string filename)
		{
			// Missing files are ignored; a file another process holds is reported without asking
			// for confirmation.
			if (File.Exists(filename))
			{
				if (FileHelper.IsFileInUse(filename))
				{
					ShowFileInUse();
					return;
				}
				// The file is deleted from disk first and only then removed from the list; any
				// exception during either step shows the in-use message.
				if (Confirm())
				{
					try
					{
						File.Delete(filename);
						DeleteProjectFromMru(filename);
					}
					catch
					{
						ShowFileInUse();
						return;
					}
				}
			}
		}
		/// <summary>
		/// Edit a template
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditTemplatemenuItem_Click(object sender, System.EventArgs e)
		{
			// Sends OpenProject with the extra true argument for the template under the menu.
			if (contextMenu.SourceControl is LinkLabelPanel)
			{
				string filename = ((LinkLabelPanel)contextMenu.SourceControl).FileName;
				OpenProject(this, new StartPageEventArgs(filename, true));
			}
		}
		/// <summary>
		/// Check whether the file has a template extension.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		private bool IsTemplate(string filename)
		{
			if (string.IsNullOrEmpty(filename))
				return false;
			string extSelected = Path.GetExtension(filename);
			// Split on commas so several template patterns can be listed; each has '*' trimmed,
			// for example "*.st" becomes ".st".
			Array arrExt = DefaultextTemplate.Split(m_sep);
			for (int i = 0; i < arrExt.Length; i++)
			{
				// CompareTo is case-sensitive, so ".ST" does not match ".st" here.
				string ext = arrExt.GetValue(i).ToString().TrimStart('*');
				if (ext.CompareTo(extSelected) == 0)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Update the context menu for templates
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			if (contextMenu.SourceControl is LinkLabelPanel)
			{
				// Shows "Edit Template" only when the link under the menu holds a template file.
				EditTemplatemenuItem.Visible = IsTemplate(((LinkLabelPanel)contextMenu.SourceControl).FileName);
			}
			else
			{
				EditTemplatemenuItem.Visible = false;
			}
		}
		/// <summary>
		/// Delete System Event Handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void deletemenuItem_Click(object sender, EventArgs e)
		{
			if (contextMenu.SourceControl is LinkLabelPanel)
			{
				string filename = ((LinkLabelPanel)contextMenu.SourceControl).FileName;
				DeleteProject(filename);
			}
		}


		/// <summary>
		/// Space or Enter on a recent-project link behaves like a left click.
		/// </summary>
		private void lb_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
			{
				DoEvent(sender);
			}
		}

		/// <summary>
		/// Shared by mouse and keyboard handlers for project links and the browse links.
		/// </summary>
		private void DoEvent(object sender)
		{
			if (sender is LinkLabelPanel)
			{
				// An empty FileName marks a browse link: the control is disabled while the dialog
				// is open and re-enabled even if the dialog throws.
				if ((sender as LinkLabelPanel).FileName.Length == 0)
				{
					this.Enabled = false;
					try
					{
						string s = string.Empty;
						if (DoOpenDialog(ref s, sender))
						{
							OpenFile(s, false);
						}
					}
					finally
					{
						this.Enabled = true;
					}
				}
				else
					OpenFile((sender as LinkLabelPanel).FileName, false);
			}
		}

		/// <summary>
		/// Only left-button releases act; right clicks are left to the context menu.
		/// </summary>
		private void LinkLabelPanelMouseUp(object sender, MouseEventArgs e)
		{
			if (sender is LinkLabelPanel)
			{
				if (e.Button != MouseButtons.Left)
					return;
				DoEvent(sender);
			}
		}


		#endregion

		/// <summary>
		/// Ignores null or empty links.
		/// </summary>
		private static void Go(string link)
		{
			if (!string.IsNullOrEmpty(link))
				CommonUtils.OpenLink(link);
		}
		#region link label methods
		/// <summary>
		/// Each call creates a new 8-point font per recent-project link using m_TextFontName.
		/// </summary>
		private void UpdateLinkLabelFonts()
		{
			for (int i = 0; i < recentbuttonslist.Count; i++)
			{
				((LinkLabelPanel)recentbuttonslist[i]).Font = new Font(m_TextFontName, 8);
			}
		}

		#endregion link label

		/// <summary>
		/// Writes the stream to the temp file, then triggers ReloadFlash.
		/// </summary>
		public Stream OfflineFlashStream
		{
			set { SetFlashStream(value); ReloadFlash(); }
		}
		/// <summary>
		/// Chooses between the evaluation and full movie resources and copies the chosen one to the
		/// temp file; the resource stream is disposed afterwards.
		/// </summary>
		private void ExtractSwf(bool gettrial)
		{
			using (Stream s = gettrial ? StockResources.GetSwfStream(StockSwfs.EvalEditionOfflineStartPageFlash) : StockResources.GetSwfStream(StockSwfs.OfflineStartPageFlash))
				SetFlashStream(s);
		}

		/// <summary>
		/// Delete the temp file containing the start page swf if it exists
		/// </summary>
		private void DeleteTempFlashFile()
		{
			// Errors are swallowed so a locked file never stops disposal or a new extraction.
			if (File.Exists(tempflashfilename))
			{
				try
				{
					File.Delete(tempflashfilename);
				}
				catch
				{ }
			}
		}
		/// <summary>
		/// A null stream is ignored and leaves the current temp file in place.
		/// </summary>
		private void SetFlashStream(Stream stream)
		{
			if (stream == null)
				return;
			DeleteTempFlashFile();
			// With a usable temp folder the name is "startpage" plus a new GUID plus a counter,
			// for example the GUID followed by 0 and then ".swf"; the counter rises until no file
			// of that name exists.
			if (!string.IsNullOrEmpty(tempfolderpath) && Directory.Exists(tempfolderpath))
			{
				Guid guid = Guid.NewGuid();
				int intVal = 0;
				tempflashfilename = string.Format("{0}\\{1}{2}{3}", tempfolderpath, "startpage", guid.ToString("D") + intVal.ToString(), ".swf");
				while (File.Exists(tempflashfilename))
				{
					intVal++;
					tempflashfilename = string.Format("{0}\\{1}{2}{3}", tempfolderpath, "startpage", guid.ToString("D") + intVal.ToString(), ".swf");
				}
			}
			else
			{
				// Without a temp folder it takes a system temp name, deletes any file created at
				// that name, then uses the same name with a .swf extension.
				tempflashfilename = PathHelper.GetTempFileName();
				DeleteTempFlashFile();
				tempflashfilename = Path.ChangeExtension(tempflashfilename, ".swf");
			}
			// FileShare.Read lets the player read the file while this stream is still open.
			FileStream fileOut = new FileStream(tempflashfilename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
			try
			{
				// Copies in 32 KB chunks until Read returns 0; a 70 KB stream takes three writes:
				// 32, 32 and 6 KB.
				byte[] myData = new Byte[32 * 1024];
				for (int size; (size = stream.Read(myData, 0, myData.Length)) > 0; )
					fileOut.Write(myData, 0, size);
			}
			finally
			{
				fileOut.Close();
			}
		}

		/// <summary>
		/// Doc32 wins over Doc16 when both are set, because it is checked last.
		/// </summary>
		private void GetImages()
		{
			newimage = null;
			if (ZaldarenApplication.Doc16 != null)
				newimage = ZaldarenApplication.Doc16;
			if (ZaldarenApplication.Doc32 != null)
				newimage = ZaldarenApplication.Doc32;
			smalllock = StockResources.GetImage("locksmall.png");
			icon16 = IconHelper.ExtractIcon(1, System.Windows.Forms.Application.ExecutablePath, 16, 16);
			ExtractSwf(true);
			templateimage = StockResources.GetSharedImage(StockImages.BlueArrow);
		}
		Image gradientbackground = null;
		Image templateimage;
		Image newimage;
		Icon icon16;
		Image smalllock;
		Image startpagebg;
		/// <summary>
		/// Paints a vertical grey gradient over the whole control, then the page image at
		/// startpoint, then the template arrow when templates are shown.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			using (LinearBrush f = new LinearBrush(this.ClientRectangle,
							Color.FromArgb(210, 218, 226),
							Color.FromArgb(175, 180, 186),							
							 System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				pevent.Graphics.FillRectangle(f.Brush, this.ClientRectangle);
			// The page image is loaded, drawn and disposed on every paint, so between paints
			// startpagebg is null.
			if (startpagebg == null)
			{
				startpagebg = StockResources.GetImage("startpagecontentimage.png");
			}
			if (startpagebg != null)
			{
				pevent.Graphics.DrawImage(startpagebg, new Rectangle(startpoint.X, startpoint.Y, startpagebg.Width, startpagebg.Height));
				startpagebg.Dispose();
				startpagebg = null;
			}
			// The arrow marks where the template list begins; its position matches the template
			// offset used by the links.
			if (templateimage != null && this.showtemplates)
			{
				pevent.Graphics.DrawImage(templateimage, new Rectangle(startpoint.X + templatesoffset.X, startpoint.Y + templatesoffset.Y, templateimage.Width, templateimage.Height));
			}
		}

		/// <summary>
		/// Moves existing links to the current startpoint without creating or removing any.
		/// </summary>
		private void RepositionLinks()
		{
			// Skipped while disposing because the child links may already be gone.
			if (this.Disposing)
				return;
			int y = linkstartpos.Y + startpoint.Y;
			int x = linkstartpos.X + startpoint.X;
			for (int i = 0; i < Math.Min(recentbuttonslist.Count, 9); i++)
			{
				((LinkLabelPanel)recentbuttonslist[i]).Left = x;
				((LinkLabelPanel)recentbuttonslist[i]).Top = y;
				y = y + 25;
			}
			openlinklabel.Left = x;
			openlinklabel.Top = y;
			newlabel.Left = startpoint.X + newoffset.X;
			newlabel.Top = startpoint.Y + newoffset.Y;
			y = startpoint.Y + templatesoffset.Y + 27;
			// Templates start 27 pixels below the arrow and step by 25, lined up with the
			// create-new link's left edge.
			for (int i = 0; i < Math.Min(recenttemplateslist.Count,9); i++)
			{
				((LinkLabelPanel)recenttemplateslist[i]).Left = newlabel.Left;
				((LinkLabelPanel)recenttemplateslist[i]).Top = y;
				y = y + 25;
			}
			opentemplatelinklabel.Left = startpoint.X + newoffset.X;
			opentemplatelinklabel.Top = recenttemplateslist.Count > 0 && ShowTemplates ? y : startpoint.Y + templatesoffset.Y + 27;
			// The movie sits 435 pixels below the page top and 14 in from its left edge.
			if (flash != null)
			{
				flash.Left = startpoint.X + 14;
				flash.Top = startpoint.Y + 435;
			}
		}
		/// <summary>
		/// frozen pins the vertical centre; isautomated suppresses movie reloads; loaded is set
		/// once the Load handler has started the movie.
		/// </summary>
		bool frozen = false;
		bool isautomated = false;
		bool loaded;
		/// <summary>
		/// Called by the form when its parent is being minimized.
		/// This will freeze the start pages flash movie
		/// </summary>
		public void Freeze(bool automated)
		{
			// Only stores state; the movie keeps its current file until UnFreeze.
			isautomated = automated;
			frozen = true;
		}
		/// <summary>
		/// Called by the form when its parent is being restored.
		/// This will unfreeze the start pages flash movie
		/// </summary>
		public void UnFreeze(bool automated)
		{
			// Marks the page as loaded and reloads the movie unless automated, then re-centres.
			isautomated = automated;
			frozen = false;
			loaded = true;
			ReloadFlash();
			UpdateSize();
		}

		/// <summary>
		/// Setting a non-empty rectangle recalculates startpoint but does not move the links;
		/// UpdateSize does both.
		/// </summary>
		public Rectangle ParentRect
		{
			get { return parentrect; }
			set
			{
				parentrect = value;
				if (parentrect != Rectangle.Empty)
					UpdateStartPos();
			}
		}
		/// <summary>
		/// Centres the page and returns true only if startpoint moved, so callers relayout only
		/// when needed.
		/// </summary>
		bool UpdateStartPos()
		{
			//size of the start page image
			int pagewidth = startpagebg != null ? startpagebg.Width : 722;
			int pageheight = startpagebg != null ? startpagebg.Height : 548;
			Point t = startpoint;
			//get the viewable area 
            Rectangle r = ParentRect == Rectangle.Empty ? this.ClientRectangle : ParentRect;
			// Example: a 1000 x 700 area gives X = (1000 - 722) / 2 = 139 and Y = (700 - 548) / 2
			// = 76; areas smaller than the page clamp to 0.
			startpoint.X = Math.Max(0, (r.Width - pagewidth) / 2);
			// While frozen only the horizontal centre follows the size.
			if (!frozen)
				startpoint.Y = Math.Max(0, (r.Height - pageheight) / 2);
			return startpoint.X != t.X || startpoint.Y != t.Y;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateSize();
		}

		/// <summary>
		/// Relayout and an immediate repaint happen only when UpdateStartPos reports a move.
		/// </summary>
		private void UpdateSize()
		{
			if (UpdateStartPos())
			{
				RepositionLinks();
				this.Refresh();
			}
		}
		/// <summary>
		/// Accepts dragged files that have a supported extension
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DoDragEnter(object sender, DragEventArgs e)
		{
			// Only the first dropped file is checked; if no extension matches, Effect keeps its
			// initial value and the drop is refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{

				string[] arrfiles = (string[])e.Data.GetData(DataFormats.FileDrop);
				FileInfo file = new FileInfo(arrfiles[0]);
				string extSelected = file.Extension;
				Array arrExt = supportedfilter.Split(m_sep);
				for (int i = 0; i < arrExt.Length; i++)
				{
					string ext = arrExt.GetValue(i).ToString();
					if (ext.ToLower().CompareTo(extSelected.ToLower()) == 0)
					{
						e.Effect = DragDropEffects.All;
						return;
					}
				}
			}
		}
		private void ucStartPage_DragEnter(object sender, DragEventArgs e)
		{
			DoDragEnter(sender, e);
		}

		private void ucStartPage_DragDrop(object sender, DragEventArgs e)
		{
			DoDragDrop(sender, e);
		}


		/// <summary>
		/// Opens only the first dropped file as an existing project.
		/// </summary>
		public void DoDragDrop(object sender, DragEventArgs e)
		{
			string[] arrfiles = (string[])e.Data.GetData(DataFormats.FileDrop);
			OpenFile(arrfiles[0], false);

		}

		HintPopUp popup;
		/// <summary>
		/// Created once; the projects folder is copied at creation, so later DefaultProjectsFolder
		/// changes do not reach it.
		/// </summary>
		void CheckPopUp()
		{
			if (popup == null)
			{
				popup = new HintPopUp(this);
				popup.ProjectsFolder = this.DefaultProjectsFolder;
			}
		}
		/// <summary>
		/// Points the shared popup at the hovered link and shows it at the popup's own PT position
		/// on the parent form.
		/// </summary>
		private void LabelExMouseHover(object sender, EventArgs e)
		{
			if (sender is LinkLabelPanel)
			{
				CheckPopUp();
				popup.LinkLabelPanel = sender as LinkLabelPanel;
				Popup.Show(popup, this.FindForm(), popup.PT);
			}
		}
		private void LabelExMouseLeave(object sender, EventArgs e)
		{
			if (popup != null)
				popup.CancelPopup();
		}


		#region Confirm Delete Functionality
		/// <summary>
		/// True skips the delete confirmation dialog.
		/// </summary>
		bool confirmdelete = false;
		public bool ConfirmDelete
		{
			get
			{
				return confirmdelete;
			}
			set
			{
				confirmdelete = value;
			}
		}
		/// <summary>
		/// Returns true without asking when confirmdelete is set; confirmdelete is passed by
		/// reference together with the "don't ask again" text.
		/// </summary>
		private bool Confirm()
		{
			if (confirmdelete)
				return true;
			if (MessageBoxEx.Show(ResStrings.GetResourceString("deleteconfirmation"),
						ResStrings.GetResourceString("confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref confirmdelete
						, ResStrings.GetResourceString("dontaskagain")) == DialogResult.No)
				return false;
			return true;
		}
		#endregion


		/// <summary>
		/// Check webpage for faster newer version of start page.
		/// </summary>
		/// <returns></returns>
		private bool CheckConnection()
		{
			// Returns true only when the remote start page answers 200 OK within 2 seconds.
			bool val = false;
			if (this.RegistrationType != RegistrationType.Enterprise)
			{
				string la = GetConnectionString();
				HttpWebRequest request;
				HttpWebResponse response;
				try
				{

					request = (HttpWebRequest)WebRequest.Create(la);
					// A 2-second limit keeps a slow network from stalling the load.
					request.Timeout = 2000;
					response = (HttpWebResponse)request.GetResponse();
					if (response.StatusCode == HttpStatusCode.OK)
						val = true;
					response.Close();
				}
				catch
				{
					//Do Nothing
				}
				request = null;
				response = null;
			}
			return val;
		}
		/// <summary>
		/// Builds the remote path from an application code, the major version, a two-digit minor
		/// version and trial or full; for example major 3, minor 5 gives "3/05/".
		/// </summary>
		private string GetConnectionString()
		{
			string la = "http://www.startpage.example/ipc/redir/";
			switch (StartPageApplication)
			{
				// These two values return an empty string, which makes the request in
				// CheckConnection fail and return false.
				case StartPageApp.spNotset:
					return "";
				case StartPageApp.spRR:
					la += "en";
					break;
				case StartPageApp.spAP:
					la += "ap";
					break;
				case StartPageApp.spEX:
					la += "sl";
					break;
				case StartPageApp.spQM:
					la += "qm";
					break;
				case StartPageApp.spNM:
					return "";
			}
			la += ApplicationVersionMajor + "/";
			// Single-digit minors get a leading zero, so minor 12 gives "12/" but minor 5 gives
			// "05/".
			if (ApplicationVersionMinor < 10)
				la += "0" + ApplicationVersionMinor + "/";
			else
				la += ApplicationVersionMinor + "/";
			if (this.RegistrationType == RegistrationType.Trial)
				la += "trial/startpage.swf";
			else
				la += "full/startpage.swf";
			return la;
		}
		/// <summary>
		/// Does nothing until Load has run (loaded true) or when there is no player; automated runs
		/// skip reloading entirely.
		/// </summary>
		private void ReloadFlash()
		{
			if (flash == null || !loaded)
				return;
			if (!isautomated)
			{
				// Loading "#" first clears the current movie before the temp file is replaced.
				flash.LoadMovie(0, "#");
				ExtractSwf(this.RegistrationType == RegistrationType.Trial);
				flash.LoadMovie(0, tempflashfilename);
				// The local movie plays first, and the remote one replaces it only if it answers.
				if (this.RegistrationType != RegistrationType.Enterprise && CheckConnection())
					flash.LoadMovie(0, GetConnectionString());
			}
		}
		/// <summary>
		/// The player's own menu is turned off and the movie sized to 694 x 100 before anything
		/// loads.
		/// </summary>
		private void ucStartPage_Load(object sender, System.EventArgs e)
		{
			if (flash != null)
			{
				flash.Menu = false;
				flash.Width = 694;
				flash.Height = 100;
				ExtractSwf(this.RegistrationType == RegistrationType.Trial);
				if (!isautomated)
					flash.LoadMovie(0, tempflashfilename);
				// Unlike ReloadFlash, this check is made even for automated runs.
				if (CheckConnection())
					flash.LoadMovie(0, GetConnectionString());
				else
					flash.LoadMovie(0, tempflashfilename);
				// Without a player, loaded stays false and ReloadFlash never acts.
				loaded = true;
			}
			else
				loaded = false;
		}

		/// <summary>
		/// Each time the page becomes visible both link columns are rebuilt from the stored lists.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible)
				UpdateUI();
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.BringToFront();
		}

		/// <summary>
		/// Passes the template browse link itself, so DoOpenDialog picks the template filter.
		/// </summary>
		private void opentemplatelinklabel_Click(object sender, EventArgs e)
		{
			DoEvent(opentemplatelinklabel);
		}

		/// <summary>
		/// Raises Summary when someone is subscribed; nothing in this class calls it.
		/// </summary>
		internal void OnSummary(StartPageSummaryEventArgs e)
		{
			if (Summary != null)
				Summary(this, e);
		}
	}

}
