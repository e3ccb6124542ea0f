using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.Tests.DesktopService
{
    /// <summary>
    /// The 360 desktop service program started from its Main as its own process, with its data
    /// folders of its own, and the ways its clients reach it: the .NET Remoting IPC channel, the
    /// JSON-RPC pipe (a Unix socket under Mono) and its window, which ends the program when closed.
    /// </summary>
    public sealed class DesktopServiceProcess : IDisposable
    {
        public static readonly string ExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldaren.ThreeSixty.Service.exe");

        /// <summary>The developer build on the "local" channel, which the tests' project builds beside the default one.</summary>
        public static readonly string LocalChannelExePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../016_Service/bin/local/Debug/net48/Zaldaren.ThreeSixty.Service.exe"));

        /// <summary>The 360 services the jobs call, by the names (service and route prefix) the API URI override file keys them by.</summary>
        private static readonly string[] StandInServices =
        {
            "api-gateway", "oidc", "360-products/products", "360-subscriptions/subscriptions/api",
            "360-content-library-images/content-library/images", "storyline-cloud-manager/storyline-cloud-manager", "bridge-proxy/api/bridge-proxy",
        };

        private const string WindowCaption = "Zaldaren.ThreeSixty.Service";

        private static readonly object ChannelLock = new object();
        private static IpcChannel clientChannel;

        private readonly IJsonRpcConfiguration jsonRpcConfiguration = new JsonRpcConfigurationFactory().Create();
        private readonly string dataHome;
        private readonly string exePath = ExePath;

        public DesktopServiceProcess()
            : this(Path.Combine(Path.GetTempPath(), "desktop-service-" + Guid.NewGuid().ToString("N")), null)
        {
        }

        /// <summary>
        /// The "local" build, its API URI override file (under local app data, named for the
        /// channel) pointing the services the jobs use at the stand-in at this address.
        /// </summary>
        public static DesktopServiceProcess LocalChannel(Uri standIn) =>
            new DesktopServiceProcess(Path.Combine(Path.GetTempPath(), "desktop-service-" + Guid.NewGuid().ToString("N")), standIn);

        private DesktopServiceProcess(string dataHome, Uri standIn)
        {
            this.dataHome = dataHome;
            Directory.CreateDirectory(dataHome);
            if (standIn != null)
            {
                exePath = LocalChannelExePath;
                Directory.CreateDirectory(Path.Combine(dataHome, "Zaldaren"));
                File.WriteAllLines(Path.Combine(dataHome, "Zaldaren", "apiUriOverrides local"), Array.ConvertAll(StandInServices,
                    name => $"service:{name} {new Uri(standIn, name.IndexOf('/') < 0 ? string.Empty : name.Substring(name.IndexOf('/') + 1))}"));
            }

            // A copy that was killed leaves its pipe (a Unix socket under Mono) behind, and a new
            // copy could not serve it.
            File.Delete(PipeSocketPath);
            Process = Start();
        }

        public Process Process { get; }

        /// <summary>The JSON-RPC pipe's socket, which Mono makes in the temp folder.</summary>
        private string PipeSocketPath => Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + jsonRpcConfiguration.NamedStreamName);

        public string LogText
        {
            get
            {
                var path = Path.Combine(dataHome, "Zaldaren", "360", "Logs", "DesktopService.log");
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>Another copy of the program, with the same folders as this one.</summary>
        public Process Start()
        {
            var startInfo = new ProcessStartInfo(exePath) { UseShellExecute = false };
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = dataHome;
            startInfo.EnvironmentVariables["HOME"] = dataHome;
            // The stable channel reads no API URI overrides: every web request but those to the
            // stand-in on this machine goes to a port where nothing listens, so no 360 address is
            // ever called.
            startInfo.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:9";
            startInfo.EnvironmentVariables["https_proxy"] = "http://127.0.0.1:9";
            startInfo.EnvironmentVariables["no_proxy"] = "127.0.0.1";
            // Mono reads a path alone ("/status/...") as a file URI; the program's relative endpoint
            // addresses are relative as on Windows.
            startInfo.EnvironmentVariables["MONO_URI_DOTNETRELATIVEORABSOLUTE"] = "true";
            return Process.Start(startInfo);
        }

        /// <summary>
        /// The service's factory of a new client over Remoting: the secure channel factory makes
        /// one for the seed, published under a URI of its own.
        /// </summary>
        public Task<IFactory> ConnectRemotingAsync() => WhenUpAsync(() =>
        {
            RegisterClientChannel();
            var configuration = new DefaultRemotingConfiguration();
            var baseUri = "ipc://" + configuration.Server.Channel.Port + "/";
            var channelFactory = (ISecureChannelFactory)Activator.GetObject(typeof(ISecureChannelFactory), baseUri + configuration.SecureChannelFactory.Uri);
            var seed = configuration.SecureChannelFactory.CreateSeed();
            channelFactory.CreateChannel(seed, new RemotingClientInfo());
            return Task.FromResult((IFactory)Activator.GetObject(typeof(IFactory), baseUri + configuration.SecureChannelFactory.CalculateFactoryUri(seed)));
        });

        /// <summary>
        /// The 360 client (007) as the 360 app joins it, in a scope of the product container: its
        /// module with the 360 JSON-RPC stream, and the timer factory and serializer its session
        /// and network observables need (only the service's container registers them). Its
        /// factory's Connect joins the pipe. The service is this process: 049's RemotingService
        /// names no process for the 360 products, and under Mono its named event lives in one
        /// process. The scope is given once the service serves its pipe. The program's modules, when
        /// given, are registered in the same scope before the client, as in the program's one container.
        /// </summary>
        public async Task<ILifetimeScope> BeginClientScopeAsync(ILifetimeScope productContainer, Action<ContainerBuilder> programModules = null)
        {
            // The pipe's socket is there once the service listens. A probe that joined and left
            // would end its session before the service makes its next pipe instance, and under Mono
            // the socket then closes with the client that joins next still waiting in it.
            await WhenUpAsync(() =>
            {
                if (!File.Exists(PipeSocketPath))
                {
                    throw new FileNotFoundException("The service does not serve its JSON-RPC pipe yet", PipeSocketPath);
                }

                return Task.FromResult(true);
            });

            return productContainer.BeginLifetimeScope(builder =>
            {
                programModules?.Invoke(builder);
                builder.RegisterModule(new ThreeSixty.Remoting.Client.Module());
                builder.RegisterType<JsonRpcConfigurationFactory>().AsImplementedInterfaces().SingleInstance();
                builder.RegisterInstance(new StartedService(Process)).As<IRemotingService>();
                builder.RegisterType<TimerFactory>().AsImplementedInterfaces();
                builder.RegisterType<IO.RubyCaseJsonConvertSerializer>().As<IO.ISerializer>().SingleInstance();
            });
        }

        /// <summary>What the program's window gets when the session closes it: WM_DELETE_WINDOW, WM_CLOSE to Windows Forms.</summary>
        /// <remarks>The window is made just after the Remoting channel opens, so it is looked for until it is there.</remarks>
        public Task CloseWindowAsync() => WhenUpAsync(() =>
        {
            X11.Close(WindowCaption);
            return Task.FromResult(true);
        });

        public void Dispose()
        {
            if (!Process.HasExited)
            {
                // Killed, the program leaves its channel's and its pipe's sockets behind.
                Process.Kill();
                Process.WaitForExit();
                File.Delete(Path.Combine(Path.GetTempPath(), new DefaultRemotingConfiguration().Server.Channel.Port));
                File.Delete(PipeSocketPath);
            }

            // The client channel's socket goes with it.
            lock (ChannelLock)
            {
                if (clientChannel != null)
                {
                    ChannelServices.UnregisterChannel(clientChannel);
                    clientChannel = null;
                }
            }

            Process.Dispose();
            Directory.Delete(dataHome, true);
        }

        private async Task<T> WhenUpAsync<T>(Func<Task<T>> connect)
        {
            var deadline = DateTime.UtcNow.AddSeconds(90);
            while (true)
            {
                try
                {
                    return await connect();
                }
                catch (Exception) when (DateTime.UtcNow < deadline && !Process.HasExited)
                {
                    await Task.Delay(250);
                }
            }
        }

        private static void RegisterClientChannel()
        {
            lock (ChannelLock)
            {
                if (clientChannel != null)
                {
                    return;
                }

                // The client info goes by reference, so the service calls back on a channel of
                // this process.
                var properties = new Hashtable { ["portName"] = "zaldaren-tests-" + Process.GetCurrentProcess().Id, ["name"] = "zaldaren-tests" };
                clientChannel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
                ChannelServices.RegisterChannel(clientChannel, false);
            }
        }

        private sealed class StartedService : IRemotingService
        {
            private readonly Process process;

            public StartedService(Process process)
            {
                this.process = process;
            }

            public bool IsAlive => !process.HasExited;

            public void Start()
            {
                if (!IsAlive)
                {
                    throw new ServiceNotStartedException("The service has ended");
                }
            }

            public void Kill(bool waitForExit = false) => throw new NotSupportedException();

            public void UpdateProcessId(int? processId) => throw new NotSupportedException();
        }

        private sealed class RemotingClientInfo : MarshalByRefObject, ThreeSixty.Model.IClientInfo
        {
            public Product Product => Product.Storyline360;

            public Version ProductVersion => new Version(3, 0);

            public Version ApiVersion => new Version(1, 0);

            public CultureInfo CultureInfo => CultureInfo.InvariantCulture;

            public int ProcessId => Process.GetCurrentProcess().Id;

            public override object InitializeLifetimeService() => null;
        }

        /// <summary>Finds a top-level window by its name on the X display and asks it to close.</summary>
        private static class X11
        {
            private const int ClientMessage = 33;

            public static void Close(string name)
            {
                var display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    var window = Find(display, XDefaultRootWindow(display), name);
                    if (window == IntPtr.Zero)
                    {
                        throw new InvalidOperationException("No window named " + name);
                    }

                    var message = new XClientMessageEvent
                    {
                        type = ClientMessage,
                        window = window,
                        message_type = XInternAtom(display, "WM_PROTOCOLS", false),
                        format = 32,
                        l0 = XInternAtom(display, "WM_DELETE_WINDOW", false),
                    };
                    XSendEvent(display, window, false, IntPtr.Zero, ref message);
                    XFlush(display);
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            private static IntPtr Find(IntPtr display, IntPtr window, string name)
            {
                if (XFetchName(display, window, out var windowName) != 0 && windowName != IntPtr.Zero)
                {
                    var isMatch = Marshal.PtrToStringAnsi(windowName) == name;
                    XFree(windowName);
                    if (isMatch)
                    {
                        return window;
                    }
                }

                XQueryTree(display, window, out _, out _, out var children, out var count);
                try
                {
                    for (var i = 0; i < count; i++)
                    {
                        var found = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), name);
                        if (found != IntPtr.Zero)
                        {
                            return found;
                        }
                    }
                }
                finally
                {
                    if (children != IntPtr.Zero)
                    {
                        XFree(children);
                    }
                }

                return IntPtr.Zero;
            }

            [StructLayout(LayoutKind.Sequential)]
            private struct XClientMessageEvent
            {
                public int type;
                public IntPtr serial;
                public bool send_event;
                public IntPtr display;
                public IntPtr window;
                public IntPtr message_type;
                public int format;
                public IntPtr l0, l1, l2, l3, l4;
            }

            [DllImport("libX11")]
            private static extern IntPtr XOpenDisplay(IntPtr name);

            [DllImport("libX11")]
            private static extern int XCloseDisplay(IntPtr display);

            [DllImport("libX11")]
            private static extern IntPtr XDefaultRootWindow(IntPtr display);

            [DllImport("libX11")]
            private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);

            [DllImport("libX11")]
            private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

            [DllImport("libX11")]
            private static extern int XFree(IntPtr data);

            [DllImport("libX11")]
            private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

            [DllImport("libX11")]
            private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent message);

            [DllImport("libX11")]
            private static extern int XFlush(IntPtr display);
        }
    }
}
