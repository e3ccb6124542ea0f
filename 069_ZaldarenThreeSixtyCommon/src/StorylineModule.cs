/*
 * Autofac module that adds StorylineProductMetaService as a single shared instance, exposed under
 * every interface it implements.
 */
namespace Zaldaren.ThreeSixty.Common
{
	using Zaldaren.ThreeSixty.Common.Deployment.Internal;
	using Zaldaren.ThreeSixty.Common.Service;
	using Zaldaren.ThreeSixty.Remoting.Model.Json;
	using Autofac;
	using JetBrains.Annotations;

	[PublicAPI]
	public sealed class StorylineModule : global::Autofac.Module
	{
		protected override void Load([NotNull] ContainerBuilder builder)
		{
			base.Load(builder);
			builder.RegisterType<StorylineProductMetaService>().AsImplementedInterfaces().SingleInstance();
		}
	}
}
