using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace PriteTra
{
  /// <summary>
  /// Summary description for frmEntryMenu.
  /// </summary>
  public class frmEntryMenu : System.Windows.Forms.Form
  {
    /// <summary>
    /// Set by the caller before showing and changed in place by the direction toggle; the caller
    /// reads it back after close.
    /// </summary>
    public e_Read_Direction e_rd;
    public string s_Message1;
    public string s_Message2;
    public DataTable dtCode;
    public e_Account_Entry_Action entry_action;
    public string s_Action_Code1, s_Action_Code2, s_Action_Code3, s_Action_Code4, s_Action_Code5, s_Action_Code6;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.Button btnSkipThisMeter;
    private System.Windows.Forms.Button btnEnterTroubleCodes;
    private System.Windows.Forms.Button buttonReverseRouteDirection;
    private System.Windows.Forms.Button btnClose;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public frmEntryMenu()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    private void frmEntryMenu_Load(object sender, System.EventArgs e)
    {
      // Outputs are reset on every load, so values the caller sets before showing are overwritten;
      // the caller should read entry_action and the codes only after the form closes, with
      // aea_NoAction meaning close without a choice.
      entry_action = e_Account_Entry_Action.aea_NoAction;
      s_Action_Code1 = s_Action_Code2 = s_Action_Code3 = s_Action_Code4 = s_Action_Code5 = s_Action_Code6 = "";
      UpdateReadDirectionLabel();
    }

    private void UpdateReadDirectionLabel()
    {
      // The designer gives this button no text, so any direction other than these two leaves it
      // blank.
      switch (e_rd)
      {
        case e_Read_Direction.rd_Reverse:
          buttonReverseRouteDirection.Text = $"3. Read toward beginning";
          break;
        case e_Read_Direction.rd_Forward:
          buttonReverseRouteDirection.Text = $"3. Read toward end";
          break;
      }
    }

    void btnClose_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    private void Handle_ReverseRouteDirection()
    {
      // Toggling does not close the menu, so the reader can still skip or enter trouble codes
      // afterwards.
      switch (e_rd)
      {
        case e_Read_Direction.rd_Forward:
          e_rd = e_Read_Direction.rd_Reverse;
          break;
        case e_Read_Direction.rd_Reverse:
          e_rd = e_Read_Direction.rd_Forward;
          break;
      }
      UpdateReadDirectionLabel();
    }

    private void buttonReverseRouteDirection_Click(object sender, System.EventArgs e)
    {
      Handle_ReverseRouteDirection();
    }

    private void Handle_SkipThisMeter()
    {
      frmCodeList frm = new frmCodeList();
      frm.dtCode = dtCode;
      frm.e_clt = e_Code_List_Type.clt_Skip;
      frm.ShowDialog();
      // If the code list closes without a mark, nothing changes and the menu stays open.
      if (frm.b_Marked)
      {
        entry_action = e_Account_Entry_Action.aea_Skip;
        // Only the first code is used for a skip; codes 2 to 6 keep the empty strings set on load.
        s_Action_Code1 = frm.s_SelectedCode1;
        this.Close();
      }
      frm.Dispose();
    }

    private void btnSkipThisMeter_Click(object sender, System.EventArgs e)
    {
      Handle_SkipThisMeter();
    }

    private void Handle_EnterTroubleCodes()
    {
      frmCodeList frm = new frmCodeList();
      frm.dtCode = dtCode;
      frm.e_clt = e_Code_List_Type.clt_Trouble;
      frm.ShowDialog();
      if (frm.b_Marked)
      {
        entry_action = e_Account_Entry_Action.aea_Trouble;
        // All six slots are copied from the code list, so unused ones carry whatever that form
        // leaves in them.
        s_Action_Code1 = frm.s_SelectedCode1;
        s_Action_Code2 = frm.s_SelectedCode2;
        s_Action_Code3 = frm.s_SelectedCode3;
        s_Action_Code4 = frm.s_SelectedCode4;
        s_Action_Code5 = frm.s_SelectedCode5;
        s_Action_Code6 = frm.s_SelectedCode6;
        this.Close();
      }
      frm.Dispose();
    }

    private void btnEnterTroubleCodes_Click(object sender, System.EventArgs e)
    {
      Handle_EnterTroubleCodes();
    }

    private void frmEntryMenu_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // The form has KeyPreview on, so digit keys reach this handler whichever control has focus;
      // 0 closes, 1 to 3 mirror the buttons.
      if (e.KeyCode == Keys.D0) { this.Close(); }
      if (e.KeyCode == Keys.D1) { Handle_SkipThisMeter(); }
      if (e.KeyCode == Keys.D2) { Handle_EnterTroubleCodes(); }
      if (e.KeyCode == Keys.D3) { Handle_ReverseRouteDirection(); }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.btnSkipThisMeter = new System.Windows.Forms.Button();
      this.btnEnterTroubleCodes = new System.Windows.Forms.Button();
      this.buttonReverseRouteDirection = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btnSkipThisMeter
      // 
      this.btnSkipThisMeter.Location = new System.Drawing.Point(35, 20);
      this.btnSkipThisMeter.Name = "btnSkipThisMeter";
      this.btnSkipThisMeter.Size = new System.Drawing.Size(172, 20);
      this.btnSkipThisMeter.TabIndex = 16;
      this.btnSkipThisMeter.Text = "1. Skip this meter";
      this.btnSkipThisMeter.Click += new System.EventHandler(this.btnSkipThisMeter_Click);
      // 
      // btnEnterTroubleCodes
      // 
      this.btnEnterTroubleCodes.Location = new System.Drawing.Point(35, 46);
      this.btnEnterTroubleCodes.Name = "btnEnterTroubleCodes";
      this.btnEnterTroubleCodes.Size = new System.Drawing.Size(172, 20);
      this.btnEnterTroubleCodes.TabIndex = 17;
      this.btnEnterTroubleCodes.Text = "2. Enter Trouble Codes";
      this.btnEnterTroubleCodes.Click += new System.EventHandler(this.btnEnterTroubleCodes_Click);
      // 
      // buttonReverseRouteDirection
      // 
      this.buttonReverseRouteDirection.Location = new System.Drawing.Point(35, 72);
      this.buttonReverseRouteDirection.Name = "buttonReverseRouteDirection";
      this.buttonReverseRouteDirection.Size = new System.Drawing.Size(172, 20);
      this.buttonReverseRouteDirection.TabIndex = 18;
      this.buttonReverseRouteDirection.Click += new System.EventHandler(this.buttonReverseRouteDirection_Click);
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(86, 240);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(72, 25);
      this.btnClose.TabIndex = 19;
      this.btnClose.Text = "0. Close";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // frmEntryMenu
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(240, 294);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.buttonReverseRouteDirection);
      this.Controls.Add(this.btnEnterTroubleCodes);
      this.Controls.Add(this.btnSkipThisMeter);
      this.KeyPreview = true;
      this.Name = "frmEntryMenu";
      this.Text = "Entry Menu";
      this.Load += new System.EventHandler(this.frmEntryMenu_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmEntryMenu_KeyDown);
      this.ResumeLayout(false);
    }
    #endregion

  }
}
