/*
 * Takes a top-up amount and a bounty, and either runs a top-up on the card terminal or, through
 * 补录, saves details typed in by hand without touching the terminal. CheckAmount, PosTransaction
 * and Save are internal static so that TransferForm can share them. PosTransaction opens the
 * terminal, runs the transaction, then calls record while the port is still open, and undoes the
 * transaction when record leaves DialogResult other than OK. Save builds one row in an empty copy
 * of the DataSet's tables and sends it to the server, and sets DialogResult to OK only when the
 * server accepts it; that result is what PosTransaction checks.
 */
namespace Enhancement
{
    using DevExpress.XtraEditors;
    using PosIO;
    using Regent.Common;
    using Regent.Generic;
    using Regent.Windows;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// 增提: tops up the card on the terminal, or records a top-up by hand (补录), and saves the entry.
    /// </summary>
    public class DepositForm : FormDialogRegent
    {
        private ButtonRegent btnCancel;
        private ButtonRegent btnInput;
        private ButtonRegent btnOK;
        private IContainer components = null;
        private LabelRegent labelRegent1;
        private LabelRegent labelRegent2;
        private TextBoxRegent txtAmount;
        private TextBoxRegent txtBounty;
        private GlobalRegent _GlobalRegent;
        /// <summary>
        /// Only its table layout is used: Save clones it, so rows already in it are never sent.
        /// </summary>
        private DataSet _DataSet;

        public DepositForm(GlobalRegent gr, DataSet ds)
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
            if (CheckAmount(this.txtAmount))
            {
                // The terminal gets the amount as a string through pos.Amount and supplies the
                // card, reference and operator. The saved amount and bounty are read from the text
                // fields again inside record, and DepositRollback undoes the top-up if saving
                // fails.
                PosTransaction(this, this.Amount, "正在增提，请等待……", "增提失败，POS机未能正确响应。",
                    pos => pos.Deposit(),
                    pos => Save(this, this._GlobalRegent, this._DataSet, "增提", pos.CardNo, "", this.Amount, this.Bounty, pos.SequenceNo, pos.BusiManID),
                    pos => pos.DepositRollback());
            }
        }

        private void btnInput_Click(object sender, EventArgs e)
        {
            if (!CheckAmount(this.txtAmount))
            {
                return;
            }
            // 补录 does not use the terminal. The input form starts from this amount and bounty, and
            // the values saved are the ones left in it, so they can differ from this form's
            // fields.
            DepositInputForm f = new DepositInputForm(this.Amount);
            f.Bounty = this.Bounty;
            if (f.ShowDialog() == DialogResult.OK)
            {
                Save(this, this._GlobalRegent, this._DataSet, "增提", f.CardNo, "", f.Amount, f.Bounty, f.SequenceNo, f.BusimanID);
            }
            f.Dispose();
        }

        /// <summary>
        /// An empty or zero amount is refused with a message and the focus on the field.
        /// </summary>
        internal static bool CheckAmount(TextBoxRegent txtAmount)
        {
            if (GenericObject.ConvertToDecimal(txtAmount.Text) <= 0)
            {
                XtraMessageBox.Show("请输入金额", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtAmount.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works the terminal as 撤消 does; when the transaction goes through, record reads what the
        /// terminal reported before the port is closed. Unless record leaves the form OK, undo, where
        /// given, reverses the transaction on the terminal, so that the card and the records agree.
        /// </summary>
        internal static void PosTransaction(Form form, decimal amount, string caption, string failMessage, Func<IPosMachine, bool> transaction, Action<IPosMachine> record, Func<IPosMachine, bool> undo)
        {
            DevExpress.Utils.WaitDialogForm dlg = null;
            IPosMachine pos = null;
            // True from the terminal transaction until its entry is stored.
            bool unrecorded = false;
            try
            {
                dlg = new DevExpress.Utils.WaitDialogForm();
                dlg.TopMost = false;
                dlg.Caption = caption;

                pos = DepositPay.GetPosMachineObject();
                pos.CommPort = DepositPay.GetPort();
                pos.Init();
                pos.Amount = GenericObject.ConvertToString(amount);
                // A false result means the terminal did not complete, so there is nothing to undo,
                // and finally only closes the port.
                unrecorded = transaction(pos);
                if (!unrecorded)
                {
                    Utility.ShowMessage(failMessage, "");
                    return;
                }
                record(pos);
                // Save sets OK only when the server accepts. If the server refuses, unrecorded
                // stays true; if record throws, this line is skipped and unrecorded is still true
                // from the transaction. In both cases finally runs undo.
                unrecorded = form.DialogResult != DialogResult.OK;
            }
            catch (Exception ecp)
            {
                // Errors from opening the port, the transaction or saving are shown rather than
                // rethrown, and the finally block still runs.
                ExceptionManager.ShowMessage(ecp.Message, form.Text, ecp.ToString());
            }
            finally
            {
                if (dlg != null)
                {
                    dlg.Close();
                }

                if (pos != null)
                {
                    // Undo runs before Close because it needs the open port.
                    if (unrecorded && undo != null)
                    {
                        undo(pos);
                    }
                    pos.Close();
                }
            }
        }

        /// <summary>
        /// Records the entry as 撤消 records its own: a new row in a clone of the DataSet received,
        /// saved to the server. The form returns OK unless the server refuses it.
        /// </summary>
        internal static void Save(Form form, GlobalRegent gr, DataSet source, string type, string cardID, string cardID2, decimal amount, decimal bounty, string sequenceNo, string busiManID)
        {
            // Clone copies tables and columns but no rows, so the first table must have every
            // column named below.
            DataSet ds = source.Clone();
            DataTable dt = ds.Tables[0];
            DataRow newrow = dt.NewRow();
            dt.Rows.Add(newrow);
            newrow["CardID"] = cardID;
            newrow["CardID2"] = cardID2;
            newrow["Amount"] = amount;
            newrow["Bounty"] = bounty;
            newrow["SequenceNo"] = sequenceNo;
            newrow["BusiManID"] = busiManID;
            newrow["Operator"] = gr.UserID;
            // The time comes from the server rather than the local clock.
            newrow["DepositTime"] = new WebServiceRegentGeneric().GetServerDate();
            newrow["Customer_ID"] = gr.ShopID;
            newrow["Type"] = type;

            WebServiceRegentModule regentModule = new WebServiceRegentModule();
            regentModule.DepositCardSave(ds, true);
            // A negative ReturnID means the server refused the entry. The message is shown and
            // DialogResult is left as it was, so PosTransaction undoes the terminal transaction
            // and the dialog stays open.
            if (regentModule.ReturnID < 0)
            {
                XtraMessageBox.Show(regentModule.ReturnMessage, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // On a form shown with ShowDialog, setting DialogResult closes it.
            form.DialogResult = DialogResult.OK;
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
            this.txtBounty = new TextBoxRegent();
            this.labelRegent2 = new LabelRegent();
            ((ISupportInitialize)this.txtAmount.Properties).BeginInit();
            ((ISupportInitialize)this.txtBounty.Properties).BeginInit();
            base.SuspendLayout();
            this.btnOK.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnOK.Appearance.Options.UseForeColor = true;
            this.btnOK.ButtonName = "";
            this.btnOK.Location = new System.Drawing.Point(58, 74);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new EventHandler(this.btnOk_Click);
            this.btnInput.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnInput.Appearance.Options.UseForeColor = true;
            this.btnInput.ButtonName = "";
            this.btnInput.Location = new System.Drawing.Point(153, 74);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(88, 29);
            this.btnInput.TabIndex = 3;
            this.btnInput.Text = "补录(&B)";
            this.btnInput.Click += new EventHandler(this.btnInput_Click);
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.ButtonName = "";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 74);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.labelRegent1.AutoSize = true;
            this.labelRegent1.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent1.Location = new System.Drawing.Point(50, 15);
            this.labelRegent1.Name = "labelRegent1";
            this.labelRegent1.Size = new System.Drawing.Size(67, 14);
            this.labelRegent1.TabIndex = 8;
            this.labelRegent1.Text = "增提金额：";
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
            this.labelRegent2.AutoSize = true;
            this.labelRegent2.BackColor = System.Drawing.Color.Transparent;
            this.labelRegent2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.labelRegent2.Location = new System.Drawing.Point(50, 42);
            this.labelRegent2.Name = "labelRegent2";
            this.labelRegent2.Size = new System.Drawing.Size(67, 14);
            this.labelRegent2.TabIndex = 8;
            this.labelRegent2.Text = "奖励金额：";
            this.txtBounty.EditValue = "0";
            this.txtBounty.EnterMoveNextControl = true;
            this.txtBounty.Location = new System.Drawing.Point(124, 39);
            this.txtBounty.Name = "txtBounty";
            this.txtBounty.Properties.CharacterCasing = CharacterCasing.Upper;
            this.txtBounty.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtBounty.Properties.Mask.EditMask = @"\d*\.?\d*";
            this.txtBounty.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.txtBounty.Size = new System.Drawing.Size(119, 21);
            this.txtBounty.TabIndex = 1;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(348, 112);
            base.Controls.Add(this.txtBounty);
            base.Controls.Add(this.labelRegent2);
            base.Controls.Add(this.txtAmount);
            base.Controls.Add(this.labelRegent1);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnInput);
            base.Controls.Add(this.btnCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.LookAndFeel.UseDefaultLookAndFeel = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DepositForm";
            this.Text = "增提";
            ((ISupportInitialize)this.txtAmount.Properties).EndInit();
            ((ISupportInitialize)this.txtBounty.Properties).EndInit();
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

        public decimal Bounty
        {
            get
            {
                return GenericObject.ConvertToDecimal(this.txtBounty.Text);
            }
        }
    }
}
