/*
 * Edits the three coefficients of a quadratic, a·x² + b·x + c, as three numeric text boxes in a
 * fixed 320×20 strip. OnPaint draws the "* x² + " and "* x + " text in the gaps between the boxes.
 * The public properties expose each box as a double and convert to and from the boxes' decimal
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALLEMEX.Common.UI.Controls;

namespace CALLEMEX.JalviRen.UI.Controls
{
    public class QuadraticEquationEditor : UserControl
    {
        /// <summary>
        /// Create a new QuadraticEquationEditor.
        /// </summary>
        public QuadraticEquationEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handle panel OnPaint, to draw calculation string.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (SolidBrush b = new SolidBrush(this.ForeColor))
            {
                // Each label starts 5 pixels right of its box, in the 56-pixel gap before the next
                // box (125 − 69 and 251 − 194), using the control's 12-point font rather than the
                // boxes' 8.25-point font.
                e.Graphics.DrawString("* x² + ", this.Font, b, new PointF(this.numSqrMultiplier.Right + 5, this.numSqrMultiplier.Top));
                e.Graphics.DrawString("* x + ", this.Font, b, new PointF(this.numLinMultiplier.Right + 5, this.numLinMultiplier.Top));
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Square Multiplier associated with the editor.
        /// </summary>
        public double SquareMultiplier
        {
            // Going through decimal means values outside decimal's range, NaN or infinity make
            // Convert.ToDecimal throw on set.
            get { return (double)this.numSqrMultiplier.DecimalValue; }
            set { this.numSqrMultiplier.DecimalValue = Convert.ToDecimal(value); }
        }

        /// <summary>
        /// Gets or sets the Linear Multiplier associated with the editor.
        /// </summary>
        public double LinearMultiplier
        {
            get { return (double)this.numLinMultiplier.DecimalValue; }
            set { this.numLinMultiplier.DecimalValue = Convert.ToDecimal(value); }
        }

        /// <summary>
        /// Gets or sets the Offset associated with the editor.
        /// </summary>
        public double Offset
        {
            get { return (double)this.numOffset.DecimalValue; }
            set { this.numOffset.DecimalValue = Convert.ToDecimal(value); }
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code

        /// <summary>
        /// The boxes start with text 0, 1 and 0, which corresponds to a·x² + b·x + c with a = 0, b
        /// = 1 and c = 0, so the output equals x.
        /// </summary>
        private void InitializeComponent()
        {
            this.numSqrMultiplier = new NumericTextBox();
            this.numLinMultiplier = new NumericTextBox();
            this.numOffset = new NumericTextBox();
            this.SuspendLayout();
            // 
            // numSqrMultiplier
            // 
            this.numSqrMultiplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSqrMultiplier.Location = new System.Drawing.Point(0, 0);
            this.numSqrMultiplier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numSqrMultiplier.Name = "numSqrMultiplier";
            this.numSqrMultiplier.Size = new System.Drawing.Size(69, 20);
            this.numSqrMultiplier.TabIndex = 0;
            this.numSqrMultiplier.Text = "0";
            this.numSqrMultiplier.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numLinMultiplier
            // 
            this.numLinMultiplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numLinMultiplier.Location = new System.Drawing.Point(125, 0);
            this.numLinMultiplier.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numLinMultiplier.Name = "numLinMultiplier";
            this.numLinMultiplier.Size = new System.Drawing.Size(69, 20);
            this.numLinMultiplier.TabIndex = 2;
            this.numLinMultiplier.Text = "1";
            this.numLinMultiplier.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numOffset
            // 
            this.numOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numOffset.Location = new System.Drawing.Point(251, 0);
            this.numOffset.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numOffset.Name = "numOffset";
            this.numOffset.Size = new System.Drawing.Size(69, 20);
            this.numOffset.TabIndex = 4;
            this.numOffset.Text = "0";
            this.numOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // QuadraticEquationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numOffset);
            this.Controls.Add(this.numLinMultiplier);
            this.Controls.Add(this.numSqrMultiplier);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximumSize = new System.Drawing.Size(320, 20);
            this.MinimumSize = new System.Drawing.Size(320, 20);
            this.Name = "QuadraticEquationEditor";
            this.Size = new System.Drawing.Size(320, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Controls

        /// <summary>
        /// Holds the x² coefficient, read and written by SquareMultiplier.
        /// </summary>
        private NumericTextBox numSqrMultiplier;

        /// <summary>
        /// Holds the x coefficient, read and written by LinearMultiplier.
        /// </summary>
        private NumericTextBox numLinMultiplier;

        /// <summary>
        /// Holds the constant term, read and written by Offset.
        /// </summary>
        private NumericTextBox numOffset;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

    }
}
