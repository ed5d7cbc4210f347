using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Controls;
using Xunit;

namespace JalviRen.Tests.UI
{
    /// <summary>
    /// The column sort of the node, job, alarm and event lists: numbers such as IDs compare as
    /// numbers, other text as text, in the order the list view's Sorting asks for.
    /// </summary>
    public class ListViewItemComparerTests
    {
        [Fact]
        public void OrdersByTheColumnInTheListViewsDirection()
        {
            using (Form form = new Form())
            {
                ListView list = new ListView { View = View.Details };
                list.Columns.Add("Name");
                list.Columns.Add("ID");
                form.Controls.Add(list);
                list.Items.Add(new ListViewItem(new[] { "b", "10" }));
                list.Items.Add(new ListViewItem(new[] { "c", "9" }));
                list.Items.Add(new ListViewItem(new[] { "a", "100" }));
                // an item without the column's sub-item counts as empty text
                list.Items.Add(new ListViewItem("d"));
                form.Show();

                list.ListViewItemSorter = new ListViewItemComparer(1);
                list.Sorting = SortOrder.Ascending;
                list.Sort();
                Assert.Equal(new[] { "d", "c", "b", "a" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                list.Sorting = SortOrder.Descending;
                list.Sort();
                Assert.Equal(new[] { "a", "b", "c", "d" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                list.ListViewItemSorter = new ListViewItemComparer(0);
                list.Sorting = SortOrder.Ascending;
                list.Sort();
                Assert.Equal(new[] { "a", "b", "c", "d" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }
    }
}
