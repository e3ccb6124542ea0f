using System;
using System.Collections;
using System.Collections.Generic;
using Castle.DynamicProxy;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.ViewModels;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Wpf;

namespace Zaldaren.Tests.AssetLibrary
{
    public sealed class AssetLibraryWindowViewModelTests
    {
        private static readonly ProxyGenerator Proxies = new ProxyGenerator();

        private sealed class PicturePane : AssetPropertiesViewModelBase
        {
            public override AssetLibraryItemType ItemType => AssetLibraryItemType.Image;
        }

        /// <summary>An asset whose properties keep what is set on them; its Guid is fixed.</summary>
        private static IAsset Asset()
        {
            var values = new Dictionary<string, object> { ["Guid"] = Guid.NewGuid(), ["IsDeleted"] = false };
            return (IAsset)Proxies.CreateInterfaceProxyWithoutTarget(typeof(IAsset), new[] { typeof(IMutableAsset) }, new Properties(values));
        }

        [Fact]
        public void UndoBringsBackTheLibrarysAssetsAndItsSelection()
        {
            var kept = Asset();
            var selected = Asset();
            var list = new List<IAsset> { kept, selected };
            var assets = (IAssets)Proxies.CreateInterfaceProxyWithoutTarget(typeof(IAssets), new Listing(list));
            using var viewModel = new AssetLibraryWindowViewModel(new[] { new PicturePane() }, null);
            var selectedItem = new AssetLibraryItem(AssetLibraryItemType.Image, new[] { selected });
            viewModel.Items.Add(new AssetLibraryItem(AssetLibraryItemType.Image, new[] { kept }));
            viewModel.Items.Add(selectedItem);
            viewModel.SelectedItems = new List<AssetLibraryItem> { selectedItem };
            var history = new AssetLibraryHistoryData(assets, AssetLibraryItemType.Image);

            var state = history.Save();
            ((IMutableAsset)selected).IsDeleted = true;
            var added = Asset();
            list.Add(added);
            viewModel.SelectedItems = null;
            history.Restore(state);

            Assert.False(selected.IsDeleted);
            Assert.True(added.IsDeleted);
            Assert.Same(selectedItem, viewModel.SelectedItem);
            Assert.Equal(new[] { selectedItem }, viewModel.SelectedFilter.SelectedItems);
        }

        [Fact]
        public void TheBlankStatesButtonClearsASearchElseAddsAnItemOfTheShownKind()
        {
            var added = new List<object>();
            using var viewModel = new AssetLibraryWindowViewModel(new[] { new PicturePane() }, new Command(added.Add));
            var blankState = new BlankStateViewModel(viewModel);
            viewModel.FilterText = "cat";

            blankState.InsertCommand.Execute("button");
            Assert.Equal(string.Empty, viewModel.FilterText);
            Assert.Empty(added);

            blankState.InsertCommand.Execute("button");
            Assert.Equal(new object[] { "button" }, added);
        }

        /// <summary>Keeps property values; other members answer their type's default.</summary>
        private sealed class Properties : IInterceptor
        {
            private readonly Dictionary<string, object> values;

            public Properties(Dictionary<string, object> values) => this.values = values;

            public void Intercept(IInvocation invocation)
            {
                var name = invocation.Method.Name;
                if (name.StartsWith("set_"))
                {
                    values[name.Substring(4)] = invocation.Arguments[0];
                    return;
                }

                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = name.StartsWith("get_") && values.TryGetValue(name.Substring(4), out var value)
                    ? value
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }

        /// <summary>Enumerates the given list.</summary>
        private sealed class Listing : IInterceptor
        {
            private readonly List<IAsset> list;

            public Listing(List<IAsset> list) => this.list = list;

            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "GetEnumerator"
                    ? invocation.Method.ReturnType == typeof(IEnumerator) ? ((IEnumerable)list).GetEnumerator() : list.GetEnumerator()
                    : null;
        }
    }
}
