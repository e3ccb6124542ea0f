using System.Drawing;
using System.Linq;
using System.Threading;
using Autofac;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.UI;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class TabOrderDialogTests
    {
        private readonly ProductContainerFixture fixture;

        public TabOrderDialogTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The ribbon's tab order dialog over the current slide: in a custom order the second shape moved
        // up and OK save that order, which the slide's tab order then follows.
        [Fact]
        public void MovingAShapeUpAndOkGiveTheSlideThatTabOrder()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var first = CommandTests.AddPicture(slide, new RectangleF(50, 50, 80, 40));
                var second = CommandTests.AddPicture(slide, new RectangleF(300, 50, 80, 40));
                Assert.Equal(new IShape[] { first, second }, TabOrderShapeSorter.GetOrderedShapes((ITabOrderedObjectContainer)slide).Select(s => s.GetShape()).ToArray());

                WindowsFormsThread.DialogFailure = null;
                WindowsFormsThread.WhenOpen<TabOrderDialog>(dialog =>
                {
                    var grid = (GridList)dialog.Controls.Find("gridList", true).Single();
                    Assert.Equal(2, grid.Group.GridListItems.Length);
                    ((RadioButton)dialog.Controls.Find("radioCustomOrder", true).Single()).Checked = true;
                    grid.SelectedItem = grid.Group.GridListItems[1];
                    var up = (Button)dialog.Controls.Find("upButton", true).Single();
                    Assert.True(up.Enabled);
                    up.PerformClick();
                    dialog.DialogResult = DialogResult.OK;
                });
                var command = Command.GetCommand<RibbonTabOrderCommand>();
                command.Update();
                Assert.True(command.Enabled);
                var saved = ContainerFactoryBase.Container;
                var savedAnalytics = Zaldaren.Instances.Analytics;
                // As the program's start sets them: the analytics the dialog reports its edit to, and
                // the UI thread's scheduler as 083's module registers it (the accessibility command
                // that the command updates afterwards observes on it).
                Zaldaren.Instances.Analytics = saved.Resolve<Zaldaren.Model.ILegacyAnalytics>();
                using (var scope = saved.BeginLifetimeScope(b => b.Register(_ => new System.Reactive.Concurrency.SynchronizationContextScheduler(SynchronizationContext.Current)).As<System.Reactive.Concurrency.IScheduler>()))
                {
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    try
                    {
                        command.Execute(System.Array.Empty<object>());
                    }
                    finally
                    {
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                        Zaldaren.Instances.Analytics = savedAnalytics;
                    }
                }
                Assert.Null(WindowsFormsThread.DialogFailure);

                Assert.Equal(new IShape[] { second, first }, TabOrderShapeSorter.GetOrderedShapes((ITabOrderedObjectContainer)slide).Select(s => s.GetShape()).ToArray());
            });
        }

        // A shape taken out in the custom order and added back while the default order is shown
        // stays in the grid when the custom order is chosen again.
        [Fact]
        public void AShapeAddedInTheDefaultOrderStaysWhenTheCustomOrderIsChosenAgain()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                CommandTests.AddPicture(slide, new RectangleF(50, 50, 80, 40));
                CommandTests.AddPicture(slide, new RectangleF(300, 50, 80, 40));

                var counts = new int[2];
                WindowsFormsThread.DialogFailure = null;
                WindowsFormsThread.WhenOpen<TabOrderDialog>(dialog =>
                {
                    var grid = (GridList)dialog.Controls.Find("gridList", true).Single();
                    var defaultOrder = (RadioButton)dialog.Controls.Find("radioDefaultOrder", true).Single();
                    var customOrder = (RadioButton)dialog.Controls.Find("radioCustomOrder", true).Single();
                    customOrder.Checked = true;
                    var taken = (TabOrderShapeGridListItem)grid.Group.GridListItems[1];
                    grid.SelectedItem = taken;
                    ((Button)dialog.Controls.Find("removeButton", true).Single()).PerformClick();
                    counts[0] = grid.Group.GridListItems.Length;

                    defaultOrder.Checked = true;
                    typeof(TabOrderDialog).GetMethod("addButton_ShapeSelected", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(dialog, new object[] { dialog.Controls.Find("addButton", true).Single(), new TabOrderShapeSelectedArgs(new[] { taken.TabOrderShape }) });
                    customOrder.Checked = true;
                    counts[1] = grid.Group.GridListItems.Length;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                var command = Command.GetCommand<RibbonTabOrderCommand>();
                command.Update();
                var saved = ContainerFactoryBase.Container;
                using (var scope = saved.BeginLifetimeScope(b => b.Register(_ => new System.Reactive.Concurrency.SynchronizationContextScheduler(SynchronizationContext.Current)).As<System.Reactive.Concurrency.IScheduler>()))
                {
                    ContainerFactoryBase.UpdateContainerForTests(scope);
                    try
                    {
                        command.Execute(System.Array.Empty<object>());
                    }
                    finally
                    {
                        ContainerFactoryBase.UpdateContainerForTests(saved);
                    }
                }
                Assert.Null(WindowsFormsThread.DialogFailure);

                Assert.Equal(new[] { 1, 2 }, counts);
            });
        }
    }
}
