/*
 * A modal dialog collects a card number, a reference number, an operator number and a bounty, next
 * to an amount that is passed to the constructor and shown read-only. The values are exposed
 * through properties backed directly by the text boxes. Clicking OK checks card, reference and
 * operator in that order, warns about and focuses the first blank one, and sets the OK result only
 * when all three have text. A link opens one reused on-screen keyboard window aimed at the last
 * active field, and closing the dialog closes that window.
 */
namespace Enhancement
{
    using DevExpress.XtraEditors;
    using Regent.Generic;
    using Regent.Windows;
    using ScreenKeyboard;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog for recording a top-up by hand (增提补录); the caller reads CardNo,
    /// SequenceNo, BusimanID, Amount and Bounty only after ShowDialog returns OK.
    /// </summary>
    public class DepositInputForm : FormDialogRegent
    {
        private ButtonRegent btnCancel;
        private ButtonRegent btnOK;
        private IContainer components = null;
        private Control _PrevControl = null;
        private ScreenKeyboard frmScreenKeyboard = null;
        private LabelRegent labelRegent1;
        private LabelRegent labelRegent2;
        private LabelRegent labelRegent3;
        private LabelRegent labelRegent4;
        private LabelRegent labelRegent5;
        private LinkLabel lnkKeyboard;
        private TextBoxRegent txtAmount;
        private TextBoxRegent txtBounty;
        private TextBoxRegent txtBusimanID;
        private TextBoxRegent txtCardNo;
        private TextBoxRegent txtSequenceNo;

        public DepositInputForm(decimal amount)
        {
            this.InitializeComponent();
            // txtAmount is read-only, so this value, or a later call to the Amount setter, is the
            // amount that the Amount property reports back.
            this.txtAmount.Text = amount.ToString();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Trim makes a field holding only spaces count as empty, but the properties still
            // return the untrimmed text. Bounty is never checked here: its mask limits it to
            // digits with at most one dot, and it starts as "0".
            if (string.IsNullOrEmpty(this.txtCardNo.Text.Trim()))
            {
                XtraMessageBox.Show("请输入卡号", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtCardNo.Focus();
            }
            else if (string.IsNullOrEmpty(this.txtSequenceNo.Text.Trim()))
            {
                XtraMessageBox.Show("请输入交易参考号", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtSequenceNo.Focus();
            }
            else if (string.IsNullOrEmpty(this.txtBusimanID.Text.Trim()))
            {
                XtraMessageBox.Show("请输入操作员号", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtBusimanID.Focus();
            }
            else
            {
                // Setting DialogResult on a modal form closes it, so the form stays open after any
                // of the warnings above.
                base.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The window is created again only if it was never opened or has been disposed, so
        /// repeated clicks show the same keyboard.
        /// </summary>
        private void lnkKeyboard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if ((this.frmScreenKeyboard == null) || this.frmScreenKeyboard.IsDisposed)
            {
                // _PrevControl is whatever was active when the pointer last moved over the link.
                // If the pointer never did, it is still null.
                this.frmScreenKeyboard = new ScreenKeyboard(this, this._PrevControl);
            }
            this.frmScreenKeyboard.TopMost = true;
            this.frmScreenKeyboard.Show();
        }

        private void lnkKeyboard_MouseMove(object sender, MouseEventArgs e)
        {
            // This records the field before the click happens, so the keyboard targets the field
            // being edited.
            this._PrevControl = base.ActiveControl;
        }

        private void DepositInputForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the keyboard here keeps it from outliving the dialog. Clearing the field
            // after that makes a later click build a fresh window.
            if ((this.frmScreenKeyboard != null) && !this.frmScreenKeyboard.IsDisposed)
            {
                this.frmScreenKeyboard.Close();
            }
            this.frmScreenKeyboard = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new ButtonRegent();
            this.btnCancel = new ButtonRegent();
            this.txtAmount = new TextBoxRegent();
            this.labelRegent5 = new LabelRegent();
            this.labelRegent1 = new LabelRegent();
            this.txtCardNo = new TextBoxRegent();
            this.labelRegent2 = new LabelRegent();
            this.txtBounty = new TextBoxRegent();
            this.labelRegent3 = new LabelRegent();
            this.txtSequenceNo = new TextBoxRegent();
            this.labelRegent4 = new LabelRegent();
            this.txtBusimanID = new TextBoxRegent();
            this.lnkKeyboard = new LinkLabel();
            ((ISupportInitialize)this.txtAmount.Properties).BeginInit();
            ((ISupportInitialize)this.txtCardNo.Properties).BeginInit();
            ((ISupportInitialize)this.txtBounty.Properties).BeginInit();
            ((ISupportInitialize)this.txtSequenceNo.Properties).BeginInit();
            ((ISupportInitialize)this.txtBusimanID.Properties).BeginInit();
            base.SuspendLayout();
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonName = "";
            this.btnOK.Location = new System.Drawing.Point(504, 102);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonName = "";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(599, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.txtAmount.EditValue = "";
            this.txtAmount.EnterMoveNextControl = true;
            this.txtAmount.Location = new System.Drawing.Point(330, 12);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Properties.CharacterCasing = CharacterCasing.Upper;
            this.txtAmount.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtAmount.Properties.Mask.EditMask = @"\d*\.?\d*";
            this.txtAmount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtAmount.Properties.ReadOnly = true;
            this.txtAmount.Size = new System.Drawing.Size(119, 21);
            this.txtAmount.TabIndex = 1;
            this.labelRegent5.AutoSize = true;
            this.labelRegent5.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent5.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent5.Location = new System.Drawing.Point(268, 15);
            this.labelRegent5.Name = "labelRegent5";
            this.labelRegent5.Size = new System.Drawing.Size(67, 14);
            this.labelRegent5.TabIndex = 8;
            this.labelRegent5.Text = "增提金额：";
            this.labelRegent1.AutoSize = true;
            this.labelRegent1.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent1.Location = new System.Drawing.Point(50, 15);
            this.labelRegent1.Name = "labelRegent1";
            this.labelRegent1.Size = new System.Drawing.Size(43, 14);
            this.labelRegent1.TabIndex = 8;
            this.labelRegent1.Text = "卡号：";
            this.txtCardNo.EditValue = "";
            this.txtCardNo.EnterMoveNextControl = true;
            this.txtCardNo.Location = new System.Drawing.Point(88, 12);
            this.txtCardNo.Name = "txtCardNo";
            this.txtCardNo.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtCardNo.Size = new System.Drawing.Size(119, 21);
            this.txtCardNo.TabIndex = 0;
            this.txtCardNo.Validated += new EventHandler(this.txtCardNo_Validated);
            this.labelRegent2.AutoSize = true;
            this.labelRegent2.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent2.Location = new System.Drawing.Point(505, 15);
            this.labelRegent2.Name = "labelRegent2";
            this.labelRegent2.Size = new System.Drawing.Size(67, 14);
            this.labelRegent2.TabIndex = 8;
            this.labelRegent2.Text = "奖励金额：";
            this.txtBounty.EditValue = "0";
            this.txtBounty.EnterMoveNextControl = true;
            this.txtBounty.Location = new System.Drawing.Point(568, 12);
            this.txtBounty.Name = "txtBounty";
            this.txtBounty.Properties.CharacterCasing = CharacterCasing.Upper;
            this.txtBounty.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtBounty.Properties.Mask.EditMask = @"\d*\.?\d*";
            this.txtBounty.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtBounty.Size = new System.Drawing.Size(119, 21);
            this.txtBounty.TabIndex = 2;
            this.txtBounty.Validated += new EventHandler(this.txtBounty_Validated);
            this.labelRegent3.AutoSize = true;
            this.labelRegent3.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent3.Location = new System.Drawing.Point(14, 42);
            this.labelRegent3.Name = "labelRegent3";
            this.labelRegent3.Size = new System.Drawing.Size(79, 14);
            this.labelRegent3.TabIndex = 8;
            this.labelRegent3.Text = "交易参考号：";
            this.txtSequenceNo.EditValue = "";
            this.txtSequenceNo.EnterMoveNextControl = true;
            this.txtSequenceNo.Location = new System.Drawing.Point(88, 39);
            this.txtSequenceNo.Name = "txtSequenceNo";
            this.txtSequenceNo.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtSequenceNo.Size = new System.Drawing.Size(119, 21);
            this.txtSequenceNo.TabIndex = 3;
            this.txtSequenceNo.Validated += new EventHandler(this.txtSequenceNo_Validated);
            this.labelRegent4.AutoSize = true;
            this.labelRegent4.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent4.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent4.Location = new System.Drawing.Point(268, 42);
            this.labelRegent4.Name = "labelRegent4";
            this.labelRegent4.Size = new System.Drawing.Size(67, 14);
            this.labelRegent4.TabIndex = 8;
            this.labelRegent4.Text = "操作员号：";
            this.txtBusimanID.EditValue = "";
            this.txtBusimanID.EnterMoveNextControl = true;
            this.txtBusimanID.Location = new System.Drawing.Point(330, 39);
            this.txtBusimanID.Name = "txtBusimanID";
            this.txtBusimanID.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtBusimanID.Size = new System.Drawing.Size(119, 21);
            this.txtBusimanID.TabIndex = 4;
            this.txtBusimanID.Validated += new EventHandler(this.txtBusimanID_Validated);
            this.lnkKeyboard.AutoSize = true;
            this.lnkKeyboard.Location = new System.Drawing.Point(430, 110);
            this.lnkKeyboard.Name = "lnkKeyboard";
            this.lnkKeyboard.Size = new System.Drawing.Size(55, 14);
            this.lnkKeyboard.TabIndex = 7;
            this.lnkKeyboard.TabStop = true;
            this.lnkKeyboard.Text = "屏幕键盘";
            this.lnkKeyboard.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkKeyboard_LinkClicked);
            this.lnkKeyboard.MouseMove += new MouseEventHandler(this.lnkKeyboard_MouseMove);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(699, 140);
            base.Controls.Add(this.txtBusimanID);
            base.Controls.Add(this.labelRegent4);
            base.Controls.Add(this.txtSequenceNo);
            base.Controls.Add(this.labelRegent3);
            base.Controls.Add(this.txtCardNo);
            base.Controls.Add(this.labelRegent1);
            base.Controls.Add(this.txtBounty);
            base.Controls.Add(this.labelRegent2);
            base.Controls.Add(this.txtAmount);
            base.Controls.Add(this.labelRegent5);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.lnkKeyboard);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.LookAndFeel.UseDefaultLookAndFeel = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DepositInputForm";
            this.Text = "增提补录";
            base.FormClosed += new FormClosedEventHandler(this.DepositInputForm_FormClosed);
            ((ISupportInitialize)this.txtAmount.Properties).EndInit();
            ((ISupportInitialize)this.txtCardNo.Properties).EndInit();
            ((ISupportInitialize)this.txtBounty.Properties).EndInit();
            ((ISupportInitialize)this.txtSequenceNo.Properties).EndInit();
            ((ISupportInitialize)this.txtBusimanID.Properties).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Validated runs after focus leaves the box, so the text is rewritten before OK reads it.
        /// The Bounty property then parses the rewritten text.
        /// </summary>
        private void txtBounty_Validated(object sender, EventArgs e)
        {
            this.txtBounty.Text = GenericObject.ConvertSBCCaseToDBCCase(this.txtBounty.Text);
        }

        private void txtBusimanID_Validated(object sender, EventArgs e)
        {
            this.txtBusimanID.Text = GenericObject.ConvertSBCCaseToDBCCase(this.txtBusimanID.Text);
        }

        private void txtCardNo_Validated(object sender, EventArgs e)
        {
            this.txtCardNo.Text = GenericObject.ConvertSBCCaseToDBCCase(this.txtCardNo.Text);
        }

        private void txtSequenceNo_Validated(object sender, EventArgs e)
        {
            this.txtSequenceNo.Text = GenericObject.ConvertSBCCaseToDBCCase(this.txtSequenceNo.Text);
        }

        public string BusimanID
        {
            get
            {
                return this.txtBusimanID.Text;
            }
            set
            {
                this.txtBusimanID.Text = value;
            }
        }

        public decimal Amount
        {
            get
            {
                // The getter parses the text on every read, and the setter formats the decimal
                // back into the box.
                return GenericObject.ConvertToDecimal(this.txtAmount.Text);
            }
            set
            {
                this.txtAmount.Text = GenericObject.ConvertToString(value);
            }
        }

        public decimal Bounty
        {
            get
            {
                return GenericObject.ConvertToDecimal(this.txtBounty.Text);
            }
            set
            {
                this.txtBounty.Text = GenericObject.ConvertToString(value);
            }
        }

        public string CardNo
        {
            get
            {
                // The getter returns the text as typed, without trimming, and after the Validated
                // rewrite if focus has left the box.
                return this.txtCardNo.Text;
            }
            set
            {
                this.txtCardNo.Text = value;
            }
        }

        public string SequenceNo
        {
            get
            {
                return this.txtSequenceNo.Text;
            }
            set
            {
                this.txtSequenceNo.Text = value;
            }
        }
    }
}
