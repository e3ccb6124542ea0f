/*
 * Runs a standalone audio editor window that can attach itself to a host application's window.
 * Main builds the Autofac container, reads the host window handle from an .ini file given as the
 * first argument, creates the editor, makes the host its owner, picks the file to edit, loads
 * stock images and runs the message loop. The constructor registers two window messages, shrinks
 * the form to fit the working area of the screen that holds the host (or the form itself), and
 * centers it over the host window or that screen. On closing, the host is told with one of the two
 * messages whether the edit was cancelled.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using Autofac;

using Zaldaren;
using Zaldaren.Audio;
using Zaldaren.Audio.Controls;
using Zaldaren.Audio.Dialogs;
using Zaldaren.Audio.Presenter;
using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Resources;

using Zaldaren.Audio.Design;

namespace AudioEdit
{
    public class AudioEditor : AudioEditorForm
    {
        /// <summary>
        /// Both strings are names for RegisterWindowMessage, which returns the same id system-wide
        /// for the same string, so the host must register identical text to recognise the messages.
        /// </summary>
        private const string WM_AUDIOEDITOR = @"ZALDAREN_AE_2_0";
        private const string WM_MSG_QUIT_AE = "91ACBD59-8078-4c2c-A584-3647A3898641-QUIT_AE";
        /// <summary>
        /// These stay 0 until RegisterMessage runs, so the constructor registers them before
        /// OnClosing can use them.
        /// </summary>
        private int okmessageid = 0;
        private int cancelmessageid = 0;

        public AudioEditor(IntPtr ppthandle)
            : base(new Editor { PptHandle = ppthandle })
        {
            RegisterMessage();

            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;

            WindowState = FormWindowState.Normal;
            MinimizeBox = false;

			FormWindowState wndstate = AudioEditorLocation.GetWindowState(@"Presenter\6.0");

            // Just using StartupLocation doesn't position the window based on the 
            // hosting app window. Also, this was introduced to address sizing issues...
            StartPosition = FormStartPosition.Manual;

            Rectangle location = Rectangle.Empty;
            // Left zeroed when there is no host handle; GetWindowRect fills it with the host
            // window's screen rectangle.
            RECT r = new RECT();
			Screen screen = Screen.PrimaryScreen;

			if (ppthandle != IntPtr.Zero)
			{
				user32.GetWindowRect(ppthandle, ref r);
				screen = Screen.FromRectangle(new Rectangle(r.Left, r.Top, r.Width, r.Height));
			}
			else
				screen = Screen.FromRectangle(new Rectangle(Left, Top, Width, Height));

			// adjust the window Size so that it fits on the screen in all cases...
			if (screen.WorkingArea.Height < Height || screen.WorkingArea.Width < Width)
				Size = new Size(
						Math.Min(Width, screen.WorkingArea.Width),
						Math.Min(Height, screen.WorkingArea.Height));

            // Centers over the host rectangle when there is one, otherwise over the whole bounds
            // of the chosen screen, after the size has been clipped to its working area.
            if (ppthandle != IntPtr.Zero)
            {
                // Example: host Left 100, Width 800, form Width 600 gives X = 100 + (800 - 600) /
                // 2 = 200; a form wider than the host gets a negative offset and starts left of
                // the host.
                location.X = r.Left + (r.Width - Width) / 2;
                location.Y = r.Top + (r.Height - Height) / 2; 
                Location = new Point(location.X, location.Y);
            }
			else
			{
                location.X = screen.Bounds.Left + (screen.Bounds.Width - Width) / 2;
                location.Y = screen.Bounds.Top + (screen.Bounds.Height - Height) / 2; 
                Location = new Point(location.X, location.Y);
			}

        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated (e);
        }
        
        protected override void OnClosed(EventArgs e)
        {
            FormWindowState wndstate = this.WindowState;

            if (WindowState == FormWindowState.Minimized)
                wndstate = FormWindowState.Normal;

            base.OnClosed (e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AudioEditor));
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(1018, 571);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AudioEditor";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;

        }


        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing (e);

            // The host is notified only if no base handler cancelled the close and a host handle
            // exists.
            if (!e.Cancel && PptHandle!= IntPtr.Zero)
            {
                // The cancel message is posted and returns at once, while the OK message is sent,
                // which blocks until the host's window procedure has handled it.
                if (cancelled)
                {
                    AudioLog.LogMessage("Sending " + WM_MSG_QUIT_AE);
                    user32.PostMessage(PptHandle, cancelmessageid, IntPtr.Zero, IntPtr.Zero);
                }
                else
                {
                    AudioLog.LogMessage("Sending " + WM_AUDIOEDITOR);
                    user32.SendMessage(PptHandle, okmessageid, (int)0, (int)0);
                }
                AudioLog.LogMessage("Shutting down AE");
            }
        }

        private void RegisterMessage()
        {
            okmessageid = (int)user32.RegisterWindowMessage(WM_AUDIOEDITOR);
            cancelmessageid = (int)user32.RegisterWindowMessage(WM_MSG_QUIT_AE);
        }

        /// <summary>
        /// Returns Zero unless the first argument is an existing file with an .ini extension (any
        /// case) whose Project section holds a PPTHWnd value that int.Parse accepts. For example,
        /// PPTHWnd=1312 yields a handle of 1312, and any exception while reading or parsing yields
        /// Zero.
        /// </summary>
        public static IntPtr GetPowerPointHandle(string[] args)
        {
            if (args.Length>0 && File.Exists(args[0])){
                if (Path.GetExtension(args[0]).ToLower() == ".ini")
                {
                    IniFile ini = new IniFile(args[0]);
                    try
                    {
                        return new IntPtr(int.Parse(ini.IniReadValue("Project", "PPTHWnd")));
                    }
                    catch
                    {
                        return IntPtr.Zero;
                    }
                    finally
                    {
                        ini = null;
                    }
                }
            }
            return IntPtr.Zero;
        }

        [STAThread]
        static void Main(string[] args)
        {
			Zaldaren.Configuration.IDE.DesignMode = false;

            // The services the editor resolves: the message boxes, and the main thread's task
            // factory (the recorder returns to it when a recording ends).
            var builder = new ContainerBuilder();
            builder.RegisterType<MessageBoxExService>().As<IMessageBoxExService>();
            builder.RegisterInstance(new Microsoft.VisualStudio.Threading.JoinableTaskFactory(new Microsoft.VisualStudio.Threading.JoinableTaskContext()));
            Zaldaren.Configuration.ContainerFactoryBase.Container = builder.Build();

            IntPtr ppthandle = GetPowerPointHandle(args);

            AudioEditor app = new AudioEditor(ppthandle);

            // Setting GWL_HWNDPARENT makes the host the owner of the editor window; reading
            // app.Handle here forces the window handle to be created.
            if (ppthandle != IntPtr.Zero)
                Zaldaren.Runtime.InteropServices.user32.SetWindowLong(app.Handle, (int)Zaldaren.Runtime.InteropServices.WindowLongs.GWL_HWNDPARENT, ppthandle);

            // The host names its .ini and the sound to edit.
            app.FileToEdit = Array.Find(args, arg => !string.Equals(Path.GetExtension(arg), ".ini", StringComparison.OrdinalIgnoreCase));

            // Stock resources are registered before the shared images are fetched.
            Resources.AddStockImageResources();
            app.ImportMulti = Resources.GetSharedImage(Resources.SharedImages.importmulti);
            app.ImportSingle = Resources.GetSharedImage(Resources.SharedImages.importsingle);

            ZaldarenApplication.HeaderThemeColor = Color.FromArgb(199, 207, 216);

            Application.EnableVisualStyles();

            ApplicationContextEx context = new ApplicationContextEx(app);
            Application.Run(context);
        }

		/// <summary>
		/// Holds a window state that starts as Normal.
		/// </summary>
		public class FormInfo
		{
			///  <summary> Specifies the window state.</summary>
			public FormWindowState WindowState 
			{
				get
				{
					return windowstate;
				}
				set 
				{
					windowstate = value;
				}
            }
            private FormWindowState windowstate = FormWindowState.Normal;
        }
    }
    
    /// <summary>Stock Resources</summary>
    public class Resources
    {
        /// <summary>
        /// Each value except None carries the embedded file name that GetSharedImage looks up.
        /// </summary>
        public enum SharedImages
        {
            None,

            [Resource("app16.png")]		app16,

            [Resource("app48.png")]		app48,

            [Resource("import-multiple.png")]            importmulti,

            [Resource("import-single.png")]              importsingle,
        }
        
        public Resources()
        {
        }

        public static Image GetSharedImage(SharedImages name)
        {
            // Reads the Resource attribute on the enum field, so the value must carry one; None
            // has none and resources would be empty.
            FieldInfo field = name.GetType().GetField(name.ToString());

            ResourceAttribute[] resources = (ResourceAttribute[])
                field.GetCustomAttributes(typeof(ResourceAttribute), false);

            // For example, importmulti becomes "AudioEdit.Images.import-multiple.png", the
            // manifest name under this assembly's images folder.
            string assembly = "AudioEdit.Images" + '.' + resources[0].Name;

            return GDICache.GetImage(Assembly.GetExecutingAssembly(), assembly);
        }

        public static void AddStockImageResources()
        {
            StockResources.AddImageResources("AudioEdit.Images", Assembly.GetExecutingAssembly());
        }
    }
}
