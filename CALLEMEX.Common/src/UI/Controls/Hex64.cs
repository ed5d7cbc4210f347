using System;
using System.Globalization;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// A text box for a 64-bit unsigned number written as up to 16 hexadecimal digits.
    /// </summary>
    public class Hex64 : TextBox
    {
        #region Constructor

        /// <summary>
        /// Creates the box, showing zero.
        /// </summary>
        public Hex64()
        {
            MaxLength = 16;
            CharacterCasing = CharacterCasing.Upper;
            Value = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the number; empty text reads as zero.
        /// </summary>
        public ulong Value
        {
            get
            {
                ulong value;
                return ulong.TryParse(Text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set { Text = value.ToString("X16", CultureInfo.InvariantCulture); }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Keeps out every key that is not a hexadecimal digit.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !(char.IsControl(e.KeyChar) || Uri.IsHexDigit(e.KeyChar));
            base.OnKeyPress(e);
        }

        #endregion
    }
}
