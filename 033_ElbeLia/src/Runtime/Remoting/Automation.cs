using System;
using Zaldaren.Design;

namespace ElbeLia.Runtime.Remoting
{
    /// <summary>
    /// COM clients create this class through the ProgId and Guid below, so changing either breaks
    /// existing callers; ClassInterfaceType.None exposes only the explicitly implemented IServer
    /// and the IServerEvents source interface.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("ElbeLia.3")]
    [System.Runtime.InteropServices.Guid("BB7CA426-839F-429F-B38C-57675C696B81")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(Zaldaren.Runtime.Remoting.IServerEvents))]
    public sealed class Automation : Zaldaren.Design.Runtime.Remoting.Automation<HostLoader>, Zaldaren.Runtime.Remoting.IServer
    {
        #region Constructor

        /// <summary>
        /// The base class receives the product name "Storyline"; the HostLoader type argument ties the
        /// generic automation logic to this application.
        /// </summary>
        public Automation()
            : base("Storyline")
        {
        }

        #endregion

        #region IServer Management

        /// <summary>
        /// Each IServer member is implemented explicitly and forwards to the inherited method of
        /// the same name, so COM callers and .NET callers reach the same code path.
        /// </summary>
        bool Zaldaren.Runtime.Remoting.IServer.NewProject(int hWnd, int contextID, ref string fileName, ref string props)
        {
            return NewProject(hWnd, contextID, ref fileName, ref props);
        }

        bool Zaldaren.Runtime.Remoting.IServer.EditProject(int hWnd, int contextID, ref string fileName, ref string props)
        {
            return EditProject(hWnd, contextID, ref fileName, ref props);
        }

        bool Zaldaren.Runtime.Remoting.IServer.IsCompatible(int product, int major, int minor, int revision, int build)
        {
            return IsCompatible(product, major, minor, revision, build);
        }

        bool Zaldaren.Runtime.Remoting.IServer.IsValid(string fileName)
        {
            return IsValid(fileName);
        }

        bool Zaldaren.Runtime.Remoting.IServer.Generate(ref string fileName, ref string outputFileName, ref string props)
        {
            return Generate(ref fileName, ref outputFileName, ref props);
        }

        /// <summary>
        /// The five out values come back in the same order that IsCompatible takes them: product,
        /// major, minor, revision, build.
        /// </summary>
        void Zaldaren.Runtime.Remoting.IServer.GetVersion(out int product, out int major, out int minor, out int revision, out int build)
        {
            GetVersion(out product, out major, out minor, out revision, out build);
        }

        void Zaldaren.Runtime.Remoting.IServer.Cleanup()
        {
            Cleanup();
        }

        #endregion

        #region COM Registration

        /// <summary>
        /// An automated start (/a:) serves this class to COM clients from this process, until the
        /// returned registration is disposed.
        /// </summary>
        public static IDisposable RegisterForComClients()
        {
            var services = new System.Runtime.InteropServices.RegistrationServices();
            var cookie = services.RegisterTypeForComClients(typeof(Automation),
                System.Runtime.InteropServices.RegistrationClassContext.LocalServer,
                System.Runtime.InteropServices.RegistrationConnectionType.MultipleUse);
            return System.Reactive.Disposables.Disposable.Create(() => services.UnregisterTypeForComClients(cookie));
        }

        /// <summary>
        /// /register enters the assembly's COM classes in the registry, /unregister removes them.
        /// </summary>
        public static bool RegisterAssembly(bool register)
        {
            var services = new System.Runtime.InteropServices.RegistrationServices();
            return register
                ? services.RegisterAssembly(typeof(Automation).Assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase)
                : services.UnregisterAssembly(typeof(Automation).Assembly);
        }

        /// <summary>
        /// Called by RegisterAssembly after it has written the class's keys: COM starts the program
        /// with /a: for a client (its in-process entry would make the class in the client's process,
        /// with no main window).
        /// </summary>
        [System.Runtime.InteropServices.ComRegisterFunction]
        private static void RegisterLocalServer(Type type)
        {
            using (var classKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"CLSID\" + type.GUID.ToString("B")))
            {
                classKey.DeleteSubKeyTree("InprocServer32", false);
                using (var localServer = classKey.CreateSubKey("LocalServer32"))
                {
                    localServer.SetValue(null, "\"" + Zaldaren.Configuration.AssemblyEx.GetEntryAssembly().Location + "\" /a:");
                }
            }
        }

        /// <summary>
        /// Called by UnregisterAssembly, which removes the keys it wrote itself.
        /// </summary>
        [System.Runtime.InteropServices.ComUnregisterFunction]
        private static void UnregisterLocalServer(Type type)
        {
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + type.GUID.ToString("B") + @"\LocalServer32", false);
        }

        #endregion
    }

    public sealed class HostLoader : Zaldaren.Design.Remoting.IHostLoader
    {
        public bool Load()
        {
            // Passes false to Host.Load; the loader returns whatever that call reports.
            return Host.Load(false);
        }
    }
}
