/*
 * Takes an amount and moves it between two cards, reusing DepositForm's static helpers. OK checks
 * the amount, runs the terminal's Transfer through DepositForm.PosTransaction, and saves a 转提
 * entry with the source and target cards the terminal reported and a bounty of 0. 补录 takes both
 * card numbers and the reference by hand in TransferInputForm and saves them without the terminal.
 * Saving goes through DepositForm.Save, which clones the DataSet given to the constructor and
 * closes the dialog with OK when the server accepts.
 */
namespace Enhancement
{
    using Regent.Common;
    using Regent.Generic;
    using Regent.Windows;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// 转提: moves an amount from one card to another on the terminal, or records such a transfer by
    /// hand (补录), and saves the entry.
    /// </summary>
    public class TransferForm : FormDialogRegent
    {
        private ButtonRegent btnCancel;
        private ButtonRegent btnInput;
        private ButtonRegent btnOK;
        private IContainer components = null;
        private LabelRegent labelRegent1;
        private TextBoxRegent txtAmount;
        private GlobalRegent _GlobalRegent;
        private DataSet _DataSet;

        public TransferForm(GlobalRegent gr, DataSet ds)
        {
            this.InitializeComponent();
            this._GlobalRegent = gr;
            this._DataSet = ds;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (DepositForm.CheckAmount(this.txtAmount))
            {
                // No undo is passed, so a transfer that the terminal completed but the server
                // refused stays on the terminal. The record takes CardNo as the source card and
                // CardNoTo as the target.
                DepositForm.PosTransaction(this, this.Amount, "正在转提，请等待……", "转提失败，POS机未能正确响应。",
                    pos => pos.Transfer(),
                    pos => DepositForm.Save(this, this._GlobalRegent, this._DataSet, "转提", pos.CardNo, pos.CardNoTo, this.Amount, 0, pos.SequenceNo, pos.BusiManID),
                    null);
            }
        }

        private void btnInput_Click(object sender, EventArgs e)
        {
            if (!DepositForm.CheckAmount(this.txtAmount))
            {
                return;
            }
            TransferInputForm f = new TransferInputForm(this.Amount);
            if (f.ShowDialog() == DialogResult.OK)
            {
                DepositForm.Save(this, this._GlobalRegent, this._DataSet, "转提", f.CardNoFrom, f.CardNoTo, f.Amount, 0, f.SequenceNo, f.BusimanID);
            }
            f.Dispose();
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
            this.btnInput = new ButtonRegent();
            this.btnCancel = new ButtonRegent();
            this.txtAmount = new TextBoxRegent();
            this.labelRegent1 = new LabelRegent();
            ((ISupportInitialize)this.txtAmount.Properties).BeginInit();
            base.SuspendLayout();
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonName = "";
            this.btnOK.Location = new System.Drawing.Point(58, 48);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new EventHandler(this.btnOk_Click);
            this.btnInput.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnInput.Appearance.Options.UseForeColor = true;
            this.btnInput.ButtonName = "";
            this.btnInput.Location = new System.Drawing.Point(153, 48);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(88, 29);
            this.btnInput.TabIndex = 2;
            this.btnInput.Text = "补录(&B)";
            this.btnInput.Click += new EventHandler(this.btnInput_Click);
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonName = "";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.labelRegent1.AutoSize = true;
            this.labelRegent1.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent1.Location = new System.Drawing.Point(50, 15);
            this.labelRegent1.Name = "labelRegent1";
            this.labelRegent1.Size = new System.Drawing.Size(67, 14);
            this.labelRegent1.TabIndex = 8;
            this.labelRegent1.Text = "转提金额：";
            this.txtAmount.EditValue = "";
            this.txtAmount.EnterMoveNextControl = true;
            this.txtAmount.Location = new System.Drawing.Point(124, 12);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Properties.CharacterCasing = CharacterCasing.Upper;
            this.txtAmount.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtAmount.Properties.Mask.EditMask = @"\d*\.?\d*";
            this.txtAmount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtAmount.Size = new System.Drawing.Size(119, 21);
            this.txtAmount.TabIndex = 0;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(348, 86);
            base.Controls.Add(this.txtAmount);
            base.Controls.Add(this.labelRegent1);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnInput);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.LookAndFeel.UseDefaultLookAndFeel = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "TransferForm";
            this.Text = "转提";
            ((ISupportInitialize)this.txtAmount.Properties).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public decimal Amount
        {
            get
            {
                return GenericObject.ConvertToDecimal(this.txtAmount.Text);
            }
        }
    }
}
