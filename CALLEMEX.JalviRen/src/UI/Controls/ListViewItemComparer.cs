using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Orders list view items by the text of one column. Two numbers compare as numbers, anything
    /// else as text in the current culture; the list view's Sorting decides the direction.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        #region Members

        private int column;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a comparer for the column with the given index; index 0 is the item's own text.
        /// </summary>
        public ListViewItemComparer(int column)
        {
            this.column = column;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the index of the column that the items are ordered by.
        /// </summary>
        public int Column
        {
            get { return column; }
        }

        #endregion

        #region IComparer Members

        /// <summary>
        /// Compares two <see cref="ListViewItem"/>s by the text of <see cref="Column"/>. An item
        /// without that sub-item counts as empty text.
        /// </summary>
        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            string textX = GetText(itemX);
            string textY = GetText(itemY);

            int result;
            double numberX, numberY;
            if (double.TryParse(textX, NumberStyles.Float, CultureInfo.CurrentCulture, out numberX) &&
                double.TryParse(textY, NumberStyles.Float, CultureInfo.CurrentCulture, out numberY))
            {
                result = numberX.CompareTo(numberY);
            }
            else
            {
                result = string.Compare(textX, textY, StringComparison.CurrentCulture);
            }

            // The list view hands its Sorting to no comparer, so descending order is applied here.
            ListView listView = itemX.ListView ?? itemY.ListView;
            if (listView != null && listView.Sorting == SortOrder.Descending)
            {
                result = -result;
            }

            return result;
        }

        #endregion

        #region Private Methods

        private string GetText(ListViewItem item)
        {
            return column < item.SubItems.Count ? item.SubItems[column].Text : string.Empty;
        }

        #endregion
    }
}
