using System;
using System.Globalization;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// A text box that takes a decimal number: digits, the decimal separator and a minus sign.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        #region Properties

        /// <summary>
        /// Gets or sets the number; text that is not a number reads as zero.
        /// </summary>
        public decimal DecimalValue
        {
            get
            {
                decimal value;
                return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0m;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Keeps out every key that cannot be part of a number.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string key = e.KeyChar.ToString();
            e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) ||
                key == format.NumberDecimalSeparator || key == format.NegativeSign);
            base.OnKeyPress(e);
        }

        #endregion
    }
}
