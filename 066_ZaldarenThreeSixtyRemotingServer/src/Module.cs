/*
 * Registers this assembly's remoting server types with Autofac. RemotingServer, RpcServerHost and
 * AdminService are single instances. The window and the Rpc helper types are resolved per request
 * through their interfaces.
 */
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Core;
using Zaldaren.ThreeSixty.Remoting.Server.Json;
using Zaldaren.ThreeSixty.Remoting.Server.Internal;
using Autofac;

namespace Zaldaren.ThreeSixty.Remoting.Server
{
	public sealed class Module : global::Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);
			builder.RegisterType<RemotingServer>().AsSelf().SingleInstance();
			builder.RegisterType<DesktopServiceWindow>().AsImplementedInterfaces();
			builder.RegisterType<RpcServerHost>().SingleInstance();
			builder.RegisterType<RpcTemplateFactoryHelper>().AsImplementedInterfaces();
			builder.RegisterType<RpcReviewItemHelper>().AsImplementedInterfaces();
			builder.RegisterType<RpcProductFactoryHelper>().AsImplementedInterfaces();
			builder.RegisterType<RpcCharacterFactoryHelper>().AsImplementedInterfaces().AsSelf();
			// AdminService receives the downloader registered under the Main key rather than the
			// default IDownloader.
			builder.RegisterType<AdminService>().WithKeyedParameter(typeof(Api.IDownloader), DownloaderKeys.Main).AsImplementedInterfaces().SingleInstance();
		}
	}
}
