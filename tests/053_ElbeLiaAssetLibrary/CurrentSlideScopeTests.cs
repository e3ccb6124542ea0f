using System;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Scope;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Model;

namespace Zaldaren.Tests.AssetLibrary
{
    public sealed class CurrentSlideScopeTests
    {
        private static readonly ProxyGenerator Proxies = new ProxyGenerator();

        private static T Fake<T>(Func<IInvocation, object> answer) where T : class
            => Proxies.CreateInterfaceProxyWithoutTarget<T>(new Answering(answer));

        /// <summary>A picture or video whose one shape stands on the given slide.</summary>
        private static AssetLibraryItem UsedOn(AssetLibraryItemType type, ISlide slide)
        {
            var consumer = Fake<IAssetConsumer>(call => call.Method.Name == nameof(IAssetConsumer.IsContainedWithinSlide)
                ? ReferenceEquals(call.Arguments[0], slide)
                : (object)null);
            var asset = Fake<IAsset>(call => call.Method.Name == "get_" + nameof(IAsset.Consumers)
                ? new[] { consumer }
                : null);
            return new AssetLibraryItem(type, new[] { asset });
        }

        [Fact]
        public void TheModulesSlideScopeHoldsThePicturesAndVideosUsedOnTheCurrentSlide()
        {
            var current = Fake<ISlide>(_ => null);
            var other = Fake<ISlide>(_ => null);
            var builder = new ContainerBuilder();
            builder.RegisterModule<ElbeLia.AssetLibrary.Module>();
            builder.RegisterInstance(Fake<IProjectProvider>(call => call.Method.Name == "get_" + nameof(IProjectProvider.CurrentSlide) ? current : null));

            using var container = builder.Build();
            using var scope = container.Resolve<IAssetLibraryCurrentSlideScope>();

            Assert.Equal(AssetLibraryScopeType.Slide, scope.Type);
            Assert.True(scope.ContainsItem(UsedOn(AssetLibraryItemType.Image, current)));
            Assert.True(scope.ContainsItem(UsedOn(AssetLibraryItemType.Video, current)));
            Assert.False(scope.ContainsItem(UsedOn(AssetLibraryItemType.Image, other)));
        }

        /// <summary>Answers each call through the given function, or the default of the member's type.</summary>
        private sealed class Answering : IInterceptor
        {
            private readonly Func<IInvocation, object> answer;

            public Answering(Func<IInvocation, object> answer) => this.answer = answer;

            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                var value = answer(invocation);
                invocation.ReturnValue = value ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }
    }
}
