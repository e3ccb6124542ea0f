using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Drawing.Text;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>Mono's WinForms serves one thread at a time, so these run with the other form tests.</summary>
    [Collection("Ribbon forms")]
    public class GridListTests
    {
        /// <summary>A row of the test's model (the program's own ones are not built yet): one answer, chosen from a list.</summary>
        private sealed class Item : IGridListItem
        {
            public readonly List<string> Changes = new List<string>();

            public GridListItemValues Values { get; } = new GridListItemValues(new[] { new GridListItemValue("Answer") { ComboValues = new object[] { "Paris", "Rome" } } });

            public Zaldaren.Enums.GridListItemLinkType Link { get; set; }

            public string ID { get; } = Guid.NewGuid().ToString();

            public bool Visible { get; set; } = true;

            public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values) =>
                Changes.Add(eventType + ":" + val.Value);
        }

        private sealed class Group : IGridListGroup
        {
            public readonly List<Item> Items = new List<Item>();

            public IGridListItem[] GridListItems => Items.ToArray();

            public string ID => "group";

            public IGridListItem AddItem()
            {
                var item = new Item();
                Items.Add(item);
                return item;
            }

            public void RemoveItem(IGridListItem item) => Items.Remove((Item)item);

            public GdiFont DefaultRTFFont => null;

            public Color DefaultRTFColor => Color.Black;

            public GdiFont AlternateRTFFont => null;

            public Color AlternateRTFColor => Color.Black;

            public bool Randomize { get; set; }

            public int IncludeCount { get; set; }

            public string Title { get; set; } = "Choices";

            public bool Expanded { get; set; } = true;
        }

        /// <summary>A grid of two blank rows over an empty group, shown; the test gets the first row's answer cell in edit.</summary>
        private static void WithGrid(bool deleteItemOnNull, Action<GridList, Group> test)
        {
            // As the program sets it at start.
            Zaldaren.Configuration.IDE.DesignMode = false;
            var group = new Group();
            var column = new GridListColumn("Answer", "Answer", GridListItemDisplayType.Combo, 200, GridListColumnWidthType.Stretch) { DeleteItemOnNull = deleteItemOnNull };
            var grid = new GridList { Dock = DockStyle.Fill, UseFixedRowCount = true, FixedRowCount = 2, Columns = new[] { column } };
            var form = new Form { Size = new Size(400, 300) };
            form.Controls.Add(grid);
            using (form)
            {
                form.Show();
                grid.Group = group;
                Application.DoEvents();

                grid.SelectedRow = grid.Rows.OfType<GridListRow>().First();
                grid.EditSelectedItem("Answer", 0, 0);
                Assert.Single(group.Items);
                grid.EditSelectedItem("Answer", 0, 0);
                Assert.True(grid.ComboBox.Visible);
                test(grid, group);
            }
        }

        [Fact]
        public void BlankRowIsAddedEditedAndCommitted()
        {
            WithGrid(false, (grid, group) =>
            {
                Item item = group.Items[0];
                grid.ComboBox.SelectedItem = "Rome";
                grid.Commit();

                Assert.False(grid.ComboBox.Visible);
                Assert.Same(item, Assert.Single(group.Items));
                Assert.Equal("Rome", item.Values[0].Value);
                Assert.Contains("ValueChanged:Rome", item.Changes);
            });
        }

        [Fact]
        public void RowLeftWithoutAnAnswerIsDroppedOnCommit()
        {
            WithGrid(true, (grid, group) =>
            {
                grid.Commit();

                Assert.Empty(group.Items);
            });
        }

        [Fact]
        public void BlankRowBelowAnAnswerIsAddedToo()
        {
            WithGrid(false, (grid, group) =>
            {
                grid.ComboBox.SelectedItem = "Rome";
                grid.Commit();

                grid.SelectedRow = grid.Rows.OfType<GridListRow>().ElementAt(1);
                grid.EditSelectedItem("Answer", 0, 0);

                Assert.Equal(2, group.Items.Count);
            });
        }
    }
}
