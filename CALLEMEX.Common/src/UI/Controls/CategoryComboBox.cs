using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// A combo box whose list shows a heading above each run of items of the same category; the
    /// category is read from the property named by <see cref="CategoryMember"/>. Items are drawn
    /// by the control, so set DrawMode to OwnerDrawVariable.
    /// </summary>
    public class CategoryComboBox : ComboBox
    {
        #region Fields

        private string m_categoryMember = "";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the item property that holds its category.
        /// </summary>
        [DefaultValue("")]
        public string CategoryMember
        {
            get { return m_categoryMember; }
            set { m_categoryMember = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The category of the item at the index, as text.
        /// </summary>
        private string GetCategory(int index)
        {
            object item = Items[index];
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(m_categoryMember, true);
            object category = (property == null) ? null : property.GetValue(item);
            return (category == null) ? "" : category.ToString();
        }

        /// <summary>
        /// Whether the item at the index begins a category, and so has a heading above it.
        /// </summary>
        private bool StartsCategory(int index)
        {
            return index == 0 || GetCategory(index) != GetCategory(index - 1);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// An item that begins a category is twice as high, to make room for its heading.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = ItemHeight * ((e.Index >= 0 && StartsCategory(e.Index)) ? 2 : 1);
        }

        /// <summary>
        /// Draws the heading, if any, then the item; the edit part shows the item alone.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            Rectangle bounds = e.Bounds;
            if ((e.State & DrawItemState.ComboBoxEdit) == 0 && StartsCategory(e.Index))
            {
                Rectangle heading = new Rectangle(bounds.X, bounds.Y, bounds.Width, ItemHeight);
                using (Font bold = new Font(e.Font, FontStyle.Bold))
                {
                    e.Graphics.FillRectangle(SystemBrushes.Control, heading);
                    TextRenderer.DrawText(e.Graphics, GetCategory(e.Index), bold, heading, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
                bounds = new Rectangle(bounds.X, bounds.Y + ItemHeight, bounds.Width, bounds.Height - ItemHeight);
            }

            bool selected = (e.State & DrawItemState.Selected) != 0;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, bounds,
                selected ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            base.OnDrawItem(e);
        }

        #endregion
    }
}
