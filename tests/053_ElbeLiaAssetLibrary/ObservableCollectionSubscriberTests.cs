using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElbeLia.AssetLibrary.Internal;
using Xunit;

namespace Zaldaren.Tests.AssetLibrary
{
    public sealed class ObservableCollectionSubscriberTests
    {
        private static (ObservableCollectionSubscriber<string> Subscriber, List<string> Log) Watch(ObservableCollection<string> items)
        {
            var log = new List<string>();
            var subscriber = new ObservableCollectionSubscriber<string>();
            subscriber.Subscribe += (_, added) => { foreach (var x in added) log.Add("+" + x); };
            subscriber.Unsubscribe += (_, removed) => { foreach (var x in removed) log.Add("-" + x); };
            subscriber.Collection = items;
            return (subscriber, log);
        }

        [Fact]
        public void ReportsTheItemsPresentThenEachLaterAddAndRemove()
        {
            var items = new ObservableCollection<string> { "a" };
            var (_, log) = Watch(items);

            items.Add("b");
            items.Remove("a");

            Assert.Equal(new[] { "+a", "+b", "-a" }, log);
        }

        [Fact]
        public void ReplaceReportsTheNewItemBeforeTheOldOne()
        {
            var items = new ObservableCollection<string> { "a" };
            var (_, log) = Watch(items);

            items[0] = "b";

            Assert.Equal(new[] { "+a", "+b", "-a" }, log);
        }

        [Fact]
        public void ADuplicateIsReportedOnceAndLeavesWithItsLastCopy()
        {
            var items = new ObservableCollection<string> { "a", "a" };
            var (_, log) = Watch(items);

            items.RemoveAt(0);
            Assert.Equal(new[] { "+a" }, log);

            items.RemoveAt(0);
            Assert.Equal(new[] { "+a", "-a" }, log);
        }

        [Fact]
        public void DisposeUnsubscribesEveryItemAndStopsWatching()
        {
            var items = new ObservableCollection<string> { "a", "b" };
            var (subscriber, log) = Watch(items);

            subscriber.Dispose();
            items.Add("c");

            Assert.Equal(new[] { "+a", "+b", "-a", "-b" }, log);
        }

        [Fact]
        public void TheConstructorRefusesACollectionThatAlreadyHoldsItems()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new ObservableCollectionSubscriber<string>(new ObservableCollection<string> { "a" }));
        }
    }
}
