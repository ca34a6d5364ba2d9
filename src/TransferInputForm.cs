/*
 * Dialog that shows a read-only amount, given to the constructor, and collects a transfer-out card
 * number, transfer-in card number, reference number and operator number. Callers set and read the
 * values through public properties that wrap the text boxes directly. OK requires three of the
 * fields before it sets an OK result. Each text box's Validated handler rewrites its text through
 * ConvertSBCCaseToDBCCase. A screen keyboard link opens a helper window aimed at the control that
 * was active when the mouse last moved over the link, and that window is closed when this dialog
 * closes.
 */
using System;

namespace Enhancement
{
    public class TransferInputForm : Regent.Windows.FormDialogRegent
    {
        private Regent.Windows.ButtonRegent btnCancel;
        private Regent.Windows.ButtonRegent btnOK;
        private Regent.Windows.TextBoxRegent txtAmount;
        private Regent.Windows.LabelRegent labelRegent5;
        private Regent.Windows.LabelRegent labelRegent1;
        private Regent.Windows.TextBoxRegent txtCardNoFrom;
        private Regent.Windows.LabelRegent labelRegent3;
        private Regent.Windows.TextBoxRegent txtSequenceNo;
        private Regent.Windows.LabelRegent labelRegent4;
        private Regent.Windows.TextBoxRegent txtBusimanID;
        private Regent.Windows.LabelRegent labelRegent2;
        private Regent.Windows.TextBoxRegent txtCardNoTo;
        private System.Windows.Forms.LinkLabel lnkKeyboard;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要改动
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new Regent.Windows.ButtonRegent();
            this.btnCancel = new Regent.Windows.ButtonRegent();
            this.txtAmount = new Regent.Windows.TextBoxRegent();
            this.labelRegent5 = new Regent.Windows.LabelRegent();
            this.labelRegent1 = new Regent.Windows.LabelRegent();
            this.txtCardNoFrom = new Regent.Windows.TextBoxRegent();
            this.labelRegent3 = new Regent.Windows.LabelRegent();
            this.txtSequenceNo = new Regent.Windows.TextBoxRegent();
            this.labelRegent4 = new Regent.Windows.LabelRegent();
            this.txtBusimanID = new Regent.Windows.TextBoxRegent();
            this.labelRegent2 = new Regent.Windows.LabelRegent();
            this.txtCardNoTo = new Regent.Windows.TextBoxRegent();
            this.lnkKeyboard = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.txtAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCardNoFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequenceNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBusimanID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCardNoTo.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonName = "";
            this.btnOK.Location = new System.Drawing.Point(504, 102);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonName = "";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(599, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtAmount
            // 
            this.txtAmount.EditValue = "";
            this.txtAmount.EnterMoveNextControl = true;
            this.txtAmount.Location = new System.Drawing.Point(568, 12);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtAmount.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtAmount.Properties.Mask.EditMask = "\\d*\\.?\\d*";
            this.txtAmount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtAmount.Properties.ReadOnly = true;
            this.txtAmount.Size = new System.Drawing.Size(119, 21);
            this.txtAmount.TabIndex = 2;
            // 
            // labelRegent5
            // 
            this.labelRegent5.AutoSize = true;
            this.labelRegent5.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.labelRegent5.Location = new System.Drawing.Point(506, 15);
            this.labelRegent5.Name = "labelRegent5";
            this.labelRegent5.Size = new System.Drawing.Size(67, 14);
            this.labelRegent5.TabIndex = 8;
            this.labelRegent5.Text = "转提金额：";
            // 
            // labelRegent1
            // 
            this.labelRegent1.AutoSize = true;
            this.labelRegent1.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.labelRegent1.Location = new System.Drawing.Point(26, 15);
            this.labelRegent1.Name = "labelRegent1";
            this.labelRegent1.Size = new System.Drawing.Size(67, 14);
            this.labelRegent1.TabIndex = 8;
            this.labelRegent1.Text = "转出卡号：";
            // 
            // txtCardNoFrom
            // 
            this.txtCardNoFrom.EditValue = "";
            this.txtCardNoFrom.EnterMoveNextControl = true;
            this.txtCardNoFrom.Location = new System.Drawing.Point(88, 12);
            this.txtCardNoFrom.Name = "txtCardNoFrom";
            this.txtCardNoFrom.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtCardNoFrom.Size = new System.Drawing.Size(119, 21);
            this.txtCardNoFrom.TabIndex = 0;
            this.txtCardNoFrom.Validated += new System.EventHandler(this.txtCardNoFrom_Validated);
            // 
            // labelRegent3
            // 
            this.labelRegent3.AutoSize = true;
            this.labelRegent3.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.labelRegent3.Location = new System.Drawing.Point(14, 42);
            this.labelRegent3.Name = "labelRegent3";
            this.labelRegent3.Size = new System.Drawing.Size(79, 14);
            this.labelRegent3.TabIndex = 8;
            this.labelRegent3.Text = "交易参考号：";
            // 
            // txtSequenceNo
            // 
            this.txtSequenceNo.EditValue = "";
            this.txtSequenceNo.EnterMoveNextControl = true;
            this.txtSequenceNo.Location = new System.Drawing.Point(88, 39);
            this.txtSequenceNo.Name = "txtSequenceNo";
            this.txtSequenceNo.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtSequenceNo.Size = new System.Drawing.Size(119, 21);
            this.txtSequenceNo.TabIndex = 3;
            this.txtSequenceNo.Validated += new System.EventHandler(this.txtSequenceNo_Validated);
            // 
            // labelRegent4
            // 
            this.labelRegent4.AutoSize = true;
            this.labelRegent4.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.labelRegent4.Location = new System.Drawing.Point(268, 42);
            this.labelRegent4.Name = "labelRegent4";
            this.labelRegent4.Size = new System.Drawing.Size(67, 14);
            this.labelRegent4.TabIndex = 8;
            this.labelRegent4.Text = "操作员号：";
            // 
            // txtBusimanID
            // 
            this.txtBusimanID.EditValue = "";
            this.txtBusimanID.EnterMoveNextControl = true;
            this.txtBusimanID.Location = new System.Drawing.Point(330, 39);
            this.txtBusimanID.Name = "txtBusimanID";
            this.txtBusimanID.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtBusimanID.Size = new System.Drawing.Size(119, 21);
            this.txtBusimanID.TabIndex = 4;
            this.txtBusimanID.Validated += new System.EventHandler(this.txtBusimanID_Validated);
            // 
            // labelRegent2
            // 
            this.labelRegent2.AutoSize = true;
            this.labelRegent2.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.labelRegent2.Location = new System.Drawing.Point(268, 15);
            this.labelRegent2.Name = "labelRegent2";
            this.labelRegent2.Size = new System.Drawing.Size(67, 14);
            this.labelRegent2.TabIndex = 8;
            this.labelRegent2.Text = "转入卡号：";
            // 
            // txtCardNoTo
            // 
            this.txtCardNoTo.EditValue = "";
            this.txtCardNoTo.EnterMoveNextControl = true;
            this.txtCardNoTo.Location = new System.Drawing.Point(330, 12);
            this.txtCardNoTo.Name = "txtCardNoTo";
            this.txtCardNoTo.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtCardNoTo.Size = new System.Drawing.Size(119, 21);
            this.txtCardNoTo.TabIndex = 1;
            this.txtCardNoTo.Validated += new System.EventHandler(this.txtCardNoTo_Validated);
            // 
            // lnkKeyboard
            // 
            this.lnkKeyboard.AutoSize = true;
            this.lnkKeyboard.Location = new System.Drawing.Point(430, 110);
            this.lnkKeyboard.Name = "lnkKeyboard";
            this.lnkKeyboard.Size = new System.Drawing.Size(55, 14);
            this.lnkKeyboard.TabIndex = 7;
            this.lnkKeyboard.TabStop = true;
            this.lnkKeyboard.Text = "屏幕键盘";
            this.lnkKeyboard.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkKeyboard_LinkClicked);
            this.lnkKeyboard.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lnkKeyboard_MouseMove);
            // 
            // TransferInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(699, 140);
            this.Controls.Add(this.txtBusimanID);
            this.Controls.Add(this.labelRegent4);
            this.Controls.Add(this.txtSequenceNo);
            this.Controls.Add(this.labelRegent3);
            this.Controls.Add(this.txtCardNoTo);
            this.Controls.Add(this.labelRegent2);
            this.Controls.Add(this.txtCardNoFrom);
            this.Controls.Add(this.labelRegent1);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.labelRegent5);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lnkKeyboard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferInputForm";
            this.Text = "转提补录";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TransferInputForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.txtAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCardNoFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequenceNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBusimanID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCardNoTo.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public string CardNoFrom
        {
            get { return txtCardNoFrom.Text; }
            set { txtCardNoFrom.Text = value; }
        }

        public string CardNoTo
        {
            get { return txtCardNoTo.Text; }
            set { txtCardNoTo.Text = value; }
        }

        /// <summary>
        /// The getter parses the box text with ConvertToDecimal on every read, and the setter
        /// writes through ConvertToString. The box is read-only and masked to digits with at most
        /// one dot, so users cannot edit this value.
        /// </summary>
        public decimal Amount
        {
            get { return Regent.Generic.GenericObject.ConvertToDecimal(txtAmount.Text); }
            set { txtAmount.Text = Regent.Generic.GenericObject.ConvertToString(value); }
        }

        public string SequenceNo
        {
            get { return txtSequenceNo.Text; }
            set { txtSequenceNo.Text = value; }
        }

        public string BusimanID
        {
            get { return txtBusimanID.Text; }
            set { txtBusimanID.Text = value; }
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created only on the first link click, or again after the window is disposed; cleared
        /// when the form closes.
        /// </summary>
        private ScreenKeyboard.ScreenKeyboard frmScreenKeyboard = null;
        /// <summary>
        /// The control the screen keyboard is given as its target, captured on mouse move over the
        /// link.
        /// </summary>
        private System.Windows.Forms.Control _PrevControl = null;

        /// <summary>
        /// InitializeComponent must run first because it creates txtAmount. The amount is shown
        /// with decimal.ToString, not with the ConvertToString used by the Amount setter.
        /// </summary>
        public TransferInputForm(decimal amount)
        {
            InitializeComponent();
            txtAmount.Text = amount.ToString();
        }

        /// <summary>
        /// The checks run in order: from-card, reference number, operator. The first one that is
        /// empty after trimming shows a prompt, takes focus and returns, so the dialog stays open.
        /// The to-card field is not checked. For example, a reference number of "   " trims to
        /// empty and blocks OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtCardNoFrom.Text.Trim()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请输入卡号", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                txtCardNoFrom.Focus();
                return;
            }

            if (String.IsNullOrEmpty(txtSequenceNo.Text.Trim()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请输入交易参考号", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                txtSequenceNo.Focus();
                return;
            }

            if (String.IsNullOrEmpty(txtBusimanID.Text.Trim()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("请输入操作员号", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                txtBusimanID.Focus();
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// The button's DialogResult is already Cancel, so a modal dialog closes with Cancel; Close
        /// is called as well.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region 屏幕键盘

        /// <summary>
        /// A single keyboard window is kept and reused while it is alive. TopMost keeps it above
        /// this dialog.
        /// </summary>
        private void lnkKeyboard_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (frmScreenKeyboard == null || frmScreenKeyboard.IsDisposed)
                frmScreenKeyboard = new ScreenKeyboard.ScreenKeyboard(this, _PrevControl);

            frmScreenKeyboard.TopMost = true;
            frmScreenKeyboard.Show();
        }

        /// <summary>
        /// The control is recorded while hovering, before a click can move focus to the link
        /// itself.
        /// </summary>
        private void lnkKeyboard_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            _PrevControl = ActiveControl;
        }

        /// <summary>
        /// Nulling the field after Close makes the next link click build a fresh keyboard window.
        /// </summary>
        private void TransferInputForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (frmScreenKeyboard != null && !frmScreenKeyboard.IsDisposed)
                frmScreenKeyboard.Close();

            frmScreenKeyboard = null;
        }

        #endregion

        /// <summary>
        /// Validated fires after focus leaves the box, so the converted text replaces what was
        /// typed before OK reads it. The other three handlers do the same for their boxes.
        /// </summary>
        private void txtCardNoFrom_Validated(object sender, EventArgs e)
        {
            txtCardNoFrom.Text = Regent.Generic.GenericObject.ConvertSBCCaseToDBCCase(txtCardNoFrom.Text);
        }

        private void txtCardNoTo_Validated(object sender, EventArgs e)
        {
            txtCardNoTo.Text = Regent.Generic.GenericObject.ConvertSBCCaseToDBCCase(txtCardNoTo.Text);
        }

        private void txtSequenceNo_Validated(object sender, EventArgs e)
        {
            txtSequenceNo.Text = Regent.Generic.GenericObject.ConvertSBCCaseToDBCCase(txtSequenceNo.Text);
        }

        private void txtBusimanID_Validated(object sender, EventArgs e)
        {
            txtBusimanID.Text = Regent.Generic.GenericObject.ConvertSBCCaseToDBCCase(txtBusimanID.Text);
        }
    }
}
