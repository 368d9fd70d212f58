/*
 * A dialog that shows a message about an out-of-range entry and lets the user take the minimum,
 * the previous or the maximum value instead. The caller sets MinValue, MaxValue, PreviousValue and
 * the message before showing it. The Shown handler puts those numbers into the button captions.
 * Each button stores the chosen number in SelectedValue and the matching choice in
 * DialogResultExtended, then closes. For example, with MinValue 10, MaxValue 50 and PreviousValue
 * 20, clicking the max button leaves SelectedValue 50 and MaximumValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace IxtaVio
{
  public class frmDataEntryErrorMsgBox : Form
  {
    /// <summary>
    /// Stays Cancel unless a button is clicked; ControlBox is off, so the buttons are the dialog's
    /// only built-in way to close.
    /// </summary>
    private CustomDialogResult mDialogResultExtended = CustomDialogResult.Cancel;

    private int mMinValue = 0;
    private int mMaxValue = 100;
    private int mPreviousValue = 0;
    private int mEnteredValue = 0;
    /// <summary>
    /// Remains 0 until one of the three buttons sets it.
    /// </summary>
    private int mSelectedValue = 0;

    public frmDataEntryErrorMsgBox()
    {
      InitializeComponent();
    }

    #region Properties

    public int SelectedValue
    {
      get
      {
        return mSelectedValue;
      }
    }

    public int EnteredValue
    {
      get { return mEnteredValue; }
      set { mEnteredValue = value; }
    }

    public int MinValue
    {
      get { return mMinValue; }
      set { mMinValue = value; }
    }

    public int MaxValue
    {
      get { return mMaxValue; }
      set { mMaxValue = value; }
    }

    public int PreviousValue
    {
      get { return mPreviousValue; }
      set { mPreviousValue = value; }
    }

    public CustomDialogResult DialogResultExtended
    {
      get { return mDialogResultExtended; }
    }

    public string  MessageText 
    {
      get { return lblMessageText.Text; }
      set { lblMessageText.Text = value; }
    }

    public string MessageCaption
    {
      get { return this.Text; }
      set { this.Text = value; }
    }

    #endregion


    #region Events

    /// <summary>
    /// Captions are built at show time, replacing the designer's placeholder text, so bound changes
    /// made after the form is shown don't reach the buttons.
    /// </summary>
    private void frmDataEntryErrorMsgBox_Shown(object sender, EventArgs e)
    {
      btnUseMax.Text = "Use Max Value of " + mMaxValue.ToString();
      btnUseMin.Text = "Use Min Value of " + mMinValue.ToString();
      btnUsePrev.Text = "Use Previous Value of " + mPreviousValue.ToString();
    }

    /// <summary>
    /// Copies the current MinValue; later changes to MinValue do not alter SelectedValue.
    /// </summary>
    private void btnUseMin_Click(object sender, EventArgs e)
    {
      mDialogResultExtended = CustomDialogResult.MinimumValue;
      mSelectedValue = mMinValue;

      this.Close();
    }

    private void btnUsePrev_Click(object sender, EventArgs e)
    {
      mSelectedValue = mPreviousValue;
      mDialogResultExtended = CustomDialogResult.PreviousValue;

      this.Close();
    }

    private void btnUseMax_Click(object sender, EventArgs e)
    {
      mSelectedValue = mMaxValue;
      mDialogResultExtended = CustomDialogResult.MaximumValue;

      this.Close();
    }

    #endregion Events


    #region Windows Form Designer generated code

    private IContainer components = null;
    private Label lblMessageText;
    private Button btnUseMin;
    private Button btnUsePrev;
    private Button btnUseMax;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.lblMessageText = new System.Windows.Forms.Label();
      this.btnUseMin = new System.Windows.Forms.Button();
      this.btnUsePrev = new System.Windows.Forms.Button();
      this.btnUseMax = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblMessageText
      // 
      this.lblMessageText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblMessageText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMessageText.Location = new System.Drawing.Point(0, 0);
      this.lblMessageText.Name = "lblMessageText";
      this.lblMessageText.Size = new System.Drawing.Size(588, 189);
      this.lblMessageText.TabIndex = 0;
      this.lblMessageText.Text = "Error Message";
      // 
      // btnUseMin
      // 
      this.btnUseMin.Location = new System.Drawing.Point(224, 192);
      this.btnUseMin.Name = "btnUseMin";
      this.btnUseMin.Size = new System.Drawing.Size(142, 23);
      this.btnUseMin.TabIndex = 1;
      this.btnUseMin.Text = "Use Min Value of 100";
      this.btnUseMin.UseVisualStyleBackColor = true;
      this.btnUseMin.Click += new System.EventHandler(this.btnUseMin_Click);
      // 
      // btnUsePrev
      // 
      this.btnUsePrev.Location = new System.Drawing.Point(224, 221);
      this.btnUsePrev.Name = "btnUsePrev";
      this.btnUsePrev.Size = new System.Drawing.Size(142, 23);
      this.btnUsePrev.TabIndex = 2;
      this.btnUsePrev.Text = "Use Previous Value of 100";
      this.btnUsePrev.UseVisualStyleBackColor = true;
      this.btnUsePrev.Click += new System.EventHandler(this.btnUsePrev_Click);
      // 
      // btnUseMax
      // 
      this.btnUseMax.Location = new System.Drawing.Point(224, 250);
      this.btnUseMax.Name = "btnUseMax";
      this.btnUseMax.Size = new System.Drawing.Size(142, 23);
      this.btnUseMax.TabIndex = 3;
      this.btnUseMax.Text = "Use Max Value of 100";
      this.btnUseMax.UseVisualStyleBackColor = true;
      this.btnUseMax.Click += new System.EventHandler(this.btnUseMax_Click);
      // 
      // frmDataEntryErrorMsgBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(591, 285);
      this.ControlBox = false;
      this.Controls.Add(this.btnUseMax);
      this.Controls.Add(this.btnUsePrev);
      this.Controls.Add(this.btnUseMin);
      this.Controls.Add(this.lblMessageText);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "frmDataEntryErrorMsgBox";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Data Entry Error";
      this.Shown += new System.EventHandler(this.frmDataEntryErrorMsgBox_Shown);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
