/*
 * Hosts a macro editor: a rich text box where every known macro text is shaded light blue, beside
 * a list of the macros in EventInfo.macros that can be dragged from. OnLoad fills the list and
 * turns on dropping into the editor. Each text change, and each set of Text, calls
 * HighlightMacros, which repaints the shading over the whole text while keeping the caret,
 * selection and scroll position. The list is placed beside the editor by the layout set up in
 * InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CALLEMEX.JalviRen.Actions
{
  public class MacroEditor : UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListView lvwMacros;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.RichTextBox rtbEditor;
    private System.Windows.Forms.ColumnHeader colMacroName;

		/// <summary>
		/// Forwards to WindowUpdateMethods; passing IntPtr.Zero releases the lock taken earlier.
		/// </summary>
		private static bool LockWindowUpdate(IntPtr hWndLock) { return WindowUpdateMethods.LockWindowUpdate(hWndLock); }

		/// <summary>
		/// Used with EM_GETSCROLLPOS and EM_SETSCROLLPOS, which read or write the scroll offset
		/// through the Point passed by reference.
		/// </summary>
		private static int SendMessage( IntPtr hwndLock, int wMsg, int wParam, ref Point pt ) { return WindowUpdateMethods.SendMessage(hwndLock, wMsg, wParam, ref pt); }

    public MacroEditor()
    {
      InitializeComponent();                       
    }


    public bool Multiline
    {
      get { return rtbEditor.Multiline; }
      set { rtbEditor.Multiline = value; }
    }

    /// <summary>
    /// The getter reads only the splitter, so it matches the list as long as both are set through
    /// this setter.
    /// </summary>
    public bool ShowMacros
    {
      get { return splitter1.Visible; }
      set 
      { 
        splitter1.Visible = value;
        lvwMacros.Visible = value;
      }
    }

    private void rtbEditor_DragEnter(object sender, DragEventArgs drgevent)
    {
      // The copy effect is granted only when Macro data is offered and the source allows copying;
      // otherwise Effect stays as it was.
      if (drgevent.Data.GetDataPresent(typeof(EventInfo.Macro)) && (drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
      {
        Point pt = rtbEditor.PointToClient(new Point(drgevent.X, drgevent.Y));        
        drgevent.Effect = DragDropEffects.Copy;

        // Moving the caret to the character under the pointer shows where the macro will land.
        int pos = rtbEditor.GetCharIndexFromPosition(pt);
        rtbEditor.SelectionStart = pos;
        rtbEditor.SelectionLength = 0;
      }
    }

    private void rtbEditor_DragDrop(object sender, DragEventArgs drgevent)
    {
      // The drop point is worked out again because the pointer may have moved since DragEnter.
      EventInfo.Macro macro = (EventInfo.Macro)drgevent.Data.GetData(typeof(EventInfo.Macro));

      // We're going to keep the rtb happy and put the item where it expects
      Point pt = rtbEditor.PointToClient(new Point(drgevent.X, drgevent.Y));
      int pos = rtbEditor.GetCharIndexFromPosition(pt);
      rtbEditor.SelectionStart = pos;
      rtbEditor.SelectionLength = 0;

      // Now insert the macro text and sort out the highlighting
      rtbEditor.SelectedText = macro.MacroText;
    }


    private void rtbEditor_TextChanged(object sender, EventArgs e)
    {
      // The handler is detached while highlighting, so that any TextChanged raised as
      // HighlightMacros reselects and recolours text does not re-enter it.
      rtbEditor.TextChanged -= new EventHandler(rtbEditor_TextChanged);
      HighlightMacros();
      rtbEditor.TextChanged += new EventHandler(rtbEditor_TextChanged);
    }


    public override string Text
    {
      get
      {
        return rtbEditor.Text;
      }
      set
      {
        rtbEditor.Text = value;

        // Highlight the macros
        HighlightMacros();
      }
    }

    /// <summary>
    /// Scroll offset in pixels, read and written through Windows messages so that reselecting text
    /// during highlighting can be undone without a visible jump.
    /// </summary>
    private Point RTBScrollPos
    {
      get
      {          
        Point result = new Point();
        SendMessage(rtbEditor.Handle, (int)Winuser.EM_GETSCROLLPOS, 0, ref result);

        return result;        
      }

      set
      {
        SendMessage(rtbEditor.Handle, (int)Winuser.EM_SETSCROLLPOS, 0, ref value);
      }
    }

    private void HighlightMacros()
    {      
      String sText = rtbEditor.Text;
      
      // Save off current scroll pos and select point
      Point ptScroll = this.RTBScrollPos;
      // Kept so that the finally block can put the user's caret and selection back after SelectAll
      // and Select have moved them.
      int iSelectedStart = rtbEditor.SelectionStart;
      int iSelectedLength = rtbEditor.SelectionLength;

      try
      {
        // Disable repainting
        LockWindowUpdate(rtbEditor.Handle);

        // Clear the backcolors
        rtbEditor.SelectAll();
        // Every match is recoloured from scratch, so shading left over from deleted macro text is
        // removed first.
        rtbEditor.SelectionBackColor = rtbEditor.BackColor;

        foreach (EventInfo.Macro macro in EventInfo.macros)
        {                    
          // Find and highlight the macros          
          int iStartPos = sText.IndexOf(macro.MacroText);
          while (iStartPos >= 0)
          {
            rtbEditor.Select(iStartPos, macro.MacroText.Length);
            rtbEditor.SelectionBackColor = Color.LightBlue;

            // The search resumes just past the current match, so matches never overlap: for "{A}"
            // in "{A}{A}" hits are found at 0 and 3.
            iStartPos = sText.IndexOf(macro.MacroText, iStartPos + macro.MacroText.Length);
          }                    
        }
      }
      finally
      {
        // Restore scroll pos and selected point
        this.RTBScrollPos = ptScroll;
        rtbEditor.SelectionStart = iSelectedStart;
        rtbEditor.SelectionLength = iSelectedLength;

        // Enable repainting
        LockWindowUpdate(IntPtr.Zero);        
      }
    }

    private void lvwMacros_ItemDrag(object sender, ItemDragEventArgs e)
    {
      // Tag holds the Macro set in OnLoad.
      EventInfo.Macro macro = (EventInfo.Macro)((ListViewItem)e.Item).Tag;
            
      lvwMacros.DoDragDrop(macro.MacroText, DragDropEffects.Copy | DragDropEffects.Move);
    }



    #region Overrides

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The list is filled only at run time, so the designer never reads EventInfo.macros.
      if (!this.DesignMode)
      {
        // Load up the macro names and info       
        this.lvwMacros.BeginUpdate();
                
        foreach (EventInfo.Macro macro in EventInfo.macros)
        {
          ListViewItem item = new ListViewItem(new string[] { macro.DisplayName, macro.MacroText });
          item.Tag = macro;

          this.lvwMacros.Items.Add(item);
        }

        // Resize to the colu headers, plus width of scroll bar
        lvwMacros.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        // With columns sized to 80 and 120 and a 17 pixel scroll bar, the list becomes 80 + 120 +
        // 17 + 4 = 221 pixels wide.
        lvwMacros.Width = lvwMacros.Columns[0].Width + lvwMacros.Columns[1].Width + SystemInformation.VerticalScrollBarWidth + 4;
        this.lvwMacros.EndUpdate();

        // Alow dropping of macros
        rtbEditor.AllowDrop = true;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// The Fill editor is added before the splitter and list, so the list docks at the far right,
    /// the splitter next to it, and the editor takes the remaining space.
    /// </summary>
    private void InitializeComponent() {
      this.lvwMacros = new System.Windows.Forms.ListView();
      this.colMacroName = new System.Windows.Forms.ColumnHeader();
      System.Windows.Forms.ColumnHeader columnHeader1;
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.rtbEditor = new System.Windows.Forms.RichTextBox();
      columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      // 
      // columnHeader1
      // 
      columnHeader1.Text = "Macro";
      columnHeader1.Width = 90;
      // 
      // lvwMacros
      // 
      this.lvwMacros.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMacroName,
            columnHeader1});
      this.lvwMacros.Dock = System.Windows.Forms.DockStyle.Right;
      this.lvwMacros.FullRowSelect = true;
      this.lvwMacros.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lvwMacros.HideSelection = false;
      this.lvwMacros.Location = new System.Drawing.Point(374, 0);
      this.lvwMacros.MultiSelect = false;
      this.lvwMacros.Name = "lvwMacros";
      this.lvwMacros.Size = new System.Drawing.Size(195, 359);
      this.lvwMacros.TabIndex = 2;
      this.lvwMacros.UseCompatibleStateImageBehavior = false;
      this.lvwMacros.View = System.Windows.Forms.View.Details;
      this.lvwMacros.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvwMacros_ItemDrag);
      // 
      // colMacroName
      // 
      this.colMacroName.Text = "Field";
      this.colMacroName.Width = 81;
      // 
      // splitter1
      // 
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
      this.splitter1.Location = new System.Drawing.Point(371, 0);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(3, 359);
      this.splitter1.TabIndex = 2;
      this.splitter1.TabStop = false;
      // 
      // rtbEditor
      // 
      this.rtbEditor.BackColor = System.Drawing.SystemColors.Info;
      this.rtbEditor.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rtbEditor.EnableAutoDragDrop = true;
      this.rtbEditor.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rtbEditor.Location = new System.Drawing.Point(0, 0);
      this.rtbEditor.Name = "rtbEditor";
      this.rtbEditor.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
      this.rtbEditor.ShortcutsEnabled = false;
      this.rtbEditor.Size = new System.Drawing.Size(371, 359);
      this.rtbEditor.TabIndex = 0;
      this.rtbEditor.Text = "";
      this.rtbEditor.TextChanged += new System.EventHandler(this.rtbEditor_TextChanged);
      // 
      // MacroEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.rtbEditor);
      this.Controls.Add(this.splitter1);
      this.Controls.Add(this.lvwMacros);
      this.Name = "MacroEditor";
      this.Size = new System.Drawing.Size(569, 359);
      this.ResumeLayout(false);

    }

    
  }

}
