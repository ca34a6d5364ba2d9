/*
 * Lists the current shop's card top-up records and lets the user add a top-up, add a transfer, or
 * reverse a top-up made on the same day. The grid's DataSource is a DataTable that the handlers
 * share. InitGrid first binds an empty table with the expected columns, so the add and transfer
 * dialogs get a DataSet even before any query. btnInquire_Click swaps in the server's results, and
 * a reversal merges its negative entry into whichever table is bound. A reversal works on the card
 * terminal first and then on the server. If the server does not store the entry, the finally block
 * tops the card up again.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Regent.Common;
using Regent.Generic;
using Regent.Windows;

namespace Enhancement
{
    public partial class DepositCardForm : FormDialogRegent
    {
        /// <summary>
        /// Set by the constructor. It supplies ShopID for the query filter and UserID for the
        /// operator stored on a reversal entry.
        /// </summary>
        GlobalRegent _GlobalRegent = null;
        /// <summary>
        /// Server module. After DepositCardSave, its ReturnID and ReturnMessage report the outcome.
        /// </summary>
        WebServiceRegentModule _RegentModule = new WebServiceRegentModule();
        WebServiceRegentGeneric RegentGeneric = new WebServiceRegentGeneric();

        /// <summary>
        /// 类构造器。
        /// </summary>
        /// <param name="gr">全局对象</param>
        public DepositCardForm(GlobalRegent gr)
        {
            InitializeComponent();

            _GlobalRegent = gr;
        }


        #region 按钮事件

        /// <summary>
        /// 增提
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The grid is only ever bound to a DataTable, set by InitGrid or by a query, so this
            // cast holds and the table's DataSet goes to the dialog.
            DataTable dt = (DataTable)dataGridViewRegent1.DataSource;

            DepositForm f = new DepositForm(_GlobalRegent, dt.DataSet);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Requeries once the dialog reports OK, so the grid shows the server's records,
                // including the new one.
                btnInquire_Click(null, null);
            }
            f.Dispose();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Whoever showed this form reads No as its result.
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// 初始化表格数据结构。
        /// </summary>
        private void InitGrid()
        {
            // The table gets an owning DataSet because the dialogs and the reversal's Clone go
            // through dt.DataSet.
            DataSet dsAllSlip = new DataSet();
            DataTable dt = new DataTable();
            dsAllSlip.Tables.Add(dt);
            dt.Columns.Add("CardID", typeof(string));           // 卡号
            dt.Columns.Add("Amount", typeof(decimal));          // 增提金额
            dt.Columns.Add("Bounty", typeof(decimal));          // 奖励金额
            dt.Columns.Add("SequenceNo", typeof(string));       // 交易参考号
            dt.Columns.Add("BusiManID", typeof(string));        // 操作员号
            dt.Columns.Add("Operator", typeof(string));         // 操作员姓名
            dt.Columns.Add("DepositTime", typeof(string));      // 交易时间
            dt.Columns.Add("Customer_ID", typeof(string));      // 店铺编号
            dt.Columns.Add("CustomerAbbrev", typeof(string));   // 店铺简称
            dt.Columns.Add("Type", typeof(string));             // 类型: 增提、转提
            dt.Columns.Add("CardID2", typeof(string));          // 转提卡号

            // GridSetting looks grid columns up by these column names, so it runs after binding,
            // and the two lists must keep matching names.
            dataGridViewRegent1.DataSource = dt;

            GridSetting();
        }

        /// <summary>
        /// 网格设置。
        /// </summary>
        private void GridSetting()
        {
            gridView1.Columns["CardID"].Caption = "卡号";
            gridView1.Columns["Amount"].Caption = "增提金额";
            gridView1.Columns["Bounty"].Caption = "奖励金额";
            gridView1.Columns["SequenceNo"].Caption = "交易参考号";
            gridView1.Columns["BusiManID"].Caption = "操作员号";
            gridView1.Columns["Operator"].Caption = "录入人";
            gridView1.Columns["DepositTime"].Caption = "增提时间";
            gridView1.Columns["Customer_ID"].Caption = "店铺编号";
            gridView1.Columns["CustomerAbbrev"].Caption = "店铺简称";
            // Type and CardID2 stay in the data and are passed to the dialogs, but the grid hides
            // them.
            gridView1.Columns["Type"].Visible = false;
            gridView1.Columns["CardID2"].Visible = false;
        }

        /// <summary>
        /// 在 DepositCardForm 成功加载后发生。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DepositCardForm_Load(object sender, EventArgs e)
        {
            InitGrid();

            // The transfer button stays enabled only when DepositPay.Version is exactly "100".
            if (DepositPay.Version != "100")
            {
                btnTransfer.Enabled = false;
            }
        }

        private void DepositCardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void btnInquire_Click(object sender, EventArgs e)
        {
            DataSet filterDataSet = Utility.GetFilterDataSet();
            // Limits the query to records whose Customer_ID is the current shop.
            Utility.AddFilter("Customer_ID", _GlobalRegent.ShopID, filterDataSet.Tables[0]);

            DataSet ds = _RegentModule.DepositCardFind(filterDataSet);
            // From here on the handlers read this result table and its DataSet in place of the
            // empty one from InitGrid.
            dataGridViewRegent1.DataSource = ds.Tables[0];

            gridView1.Columns["DepositTime"].DisplayFormat.FormatString = "yyyy-MM-dd HH:mm:ss";
        }




        /// <summary>
        /// Reverses the focused top-up: the card terminal first, then a negative entry saved to the
        /// server. Unless the server stores the entry, the card is topped up again on the terminal,
        /// so that the card and the records agree.
        /// </summary>
        private void btnRollback_Click(object sender, EventArgs e)
        {
            // Both start as null so the finally block can tell which of them was created before an
            // early return or an exception.
            DevExpress.Utils.WaitDialogForm dlg = null;
            PosIO.IPosMachine pos = null;
            // True from the terminal reversal until the server has stored its entry.
            bool r = false;
            try
            {
                // 检查数据
                if (gridView1.RowCount == 0)
                {
                    XtraMessageBox.Show("请选择要撤消的增提记录。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // 检查增提记录不是当天，则无法撤消
                if (System.Convert.ToDateTime(gridView1.GetFocusedRowCellValue("DepositTime")).Date != RegentGeneric.GetServerDate().Date)
                {
                    XtraMessageBox.Show("只能撤消当天的增提记录。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // 检查金额是负数，则无法撤消
                if (Regent.Generic.GenericObject.ConvertToDecimal(gridView1.GetFocusedRowCellValue("Amount")) <= 0)
                {
                    XtraMessageBox.Show("该增提记录不能撤消。", "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                dlg = new DevExpress.Utils.WaitDialogForm();
                dlg.TopMost = false;
                dlg.Caption = "正在增提撤消，请等待……";

                // 1. 和 POS 交互业务数据
                string cardNo = gridView1.GetFocusedRowCellValue("CardID").ToString();
                string oldSequenceNo = gridView1.GetFocusedRowCellValue("SequenceNo").ToString();
                string busiManID = "01";
                string myAmount = gridView1.GetFocusedRowCellValue("Amount").ToString();
                // The terminal object needs its port and Init before its properties are set and
                // DepositRollback is called.
                pos = DepositPay.GetPosMachineObject();
                pos.CommPort = DepositPay.GetPort();
                pos.Init();

                pos.Amount = myAmount;
                pos.CardNo = cardNo;
                pos.SequenceNo = oldSequenceNo;
                pos.BusiManID = busiManID;
                // When this returns false the method returns, and the finally block only closes
                // the terminal.
                r = pos.DepositRollback();

                if (!r)
                {
                    Utility.ShowMessage("增提撤消失败，POS机未能正确响应。", "");
                    return;
                }

                // 3. 2 新增一条负的增提记录，主要存储操作员信息
                DataSet ds = ((DataTable)dataGridViewRegent1.DataSource).DataSet.Clone();
                DataTable dt = ds.Tables[0];
                DataRow newrow = dt.NewRow();
                dt.Rows.Add(newrow);
                // The row is added first and then takes every value of the focused record, which
                // keeps the card number and sequence number.
                newrow.ItemArray = gridView1.GetFocusedDataRow().ItemArray;

                newrow["Operator"] = _GlobalRegent.UserID;
                newrow["DepositTime"] = RegentGeneric.GetServerDate();
                // The amounts are negated, so Amount 100 and Bounty 5 are saved as -100 and -5.
                newrow["Amount"] = -GenericObject.ConvertToDecimal(newrow["Amount"]);
                newrow["Bounty"] = -GenericObject.ConvertToDecimal(newrow["Bounty"]);

                // 3. 3. 服务器同步
                _RegentModule.DepositCardSave(dt.DataSet, true);

                // A negative ReturnID means the server refused the entry.
                if (_RegentModule.ReturnID < 0)
                {
                    XtraMessageBox.Show(_RegentModule.ReturnMessage, "提示",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Clearing the flag here is what stops the finally block from topping the card up
                // again.
                r = false;


                // 4. 提示用户撤消成功
                ((DataTable)dataGridViewRegent1.DataSource).Merge(dt);
                XtraMessageBox.Show("增提撤消成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ecp)
            {
                ExceptionManager.ShowMessage(ecp.Message, this.Text, ecp.ToString());
            }
            finally
            {
                // Runs on every exit, including the early returns, so the wait dialog is never
                // left open.
                if (dlg != null)
                {
                    dlg.Close();
                }

                if (pos != null)
                {
                    // The flag is still true if the server refused the entry or something threw
                    // after the terminal reversal. Deposit is then called on the same object,
                    // whose Amount, CardNo, SequenceNo and BusiManID are still the values set for
                    // the reversal.
                    if (r)
                    {
                        pos.Deposit();
                    }
                    pos.Close();
                }
            }
        }

        /// <summary>
        /// Same flow as btnOk_Click, with TransferForm in place of DepositForm.
        /// </summary>
        private void btnTransfer_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)dataGridViewRegent1.DataSource;

            TransferForm f = new TransferForm(_GlobalRegent, dt.DataSet);
            if (f.ShowDialog() == DialogResult.OK)
            {
                btnInquire_Click(null, null);
            }
            f.Dispose();
        }

        #endregion





    }
}
