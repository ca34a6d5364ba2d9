/*
 * Drives a card reader on a serial port to pay or refund with deposit cards, turning the reader's
 * reply into a DataTable or a bool. Pay and Return each get a reader from GetPosMachineObject. On
 * first use, that method asks the reader for its version through GetPosMachineVersion and caches
 * it in _Version to choose PosMachine2 or PosMachine. The active reader sits in the static machine
 * field: the IO helpers set it and the caller's finally block closes it.
 */
using System;
using Regent.Common;
using Regent.Generic;
using PosIO;
using System.Data;

namespace Enhancement
{
    public class DepositPay
    {
        /// <summary>
        /// Shared service object used to read the PosMachineTimeOut option for every reader that is
        /// opened.
        /// </summary>
        private static WebServiceRegentGeneric RegentGeneric = new WebServiceRegentGeneric();

        /// <summary>
        /// Cached reader version, null until the first version query and kept afterwards, so later
        /// readers skip that query.
        /// </summary>
        private static string _Version = null;
        /// <summary>
        /// Reader of the current Pay or Return; each IOExchange or IOExchangeReturn call replaces
        /// it, and Pay or Return closes it.
        /// </summary>
        private static IPosMachine machine;

        public static string Version
        {
            get
            {
                return _Version;
            }
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <returns></returns>
        public static DataTable Pay(string checkID, string amount)
        {
            DataTable depositTable;

            try
            {
                #region 构造Table，在收银类里直接使用此返回对象
                // The table is built before talking to the reader, so a failed exchange still
                // returns it with its columns but no rows.
                depositTable = new DataTable();

                depositTable.TableName = "DepositCardUse";
                depositTable.Columns.Add("CheckID", typeof(string));
                depositTable.Columns.Add("DepositCardNo", typeof(string));
                depositTable.Columns.Add("Amount", typeof(decimal));
                depositTable.Columns.Add("SequenceNo", typeof(string));
                depositTable.Columns.Add("BusiManID", typeof(string));
                #endregion

                DepositPayInputForm inputForm = null;

                //IO通讯
                if (IOExchange(amount) == false)
                {
                    Utility.ShowMessage("刷提货卡失败，POS机未能正确响应。");
                    return depositTable; //若POS机通讯失败，直接退出
                }

                if (inputForm == null)
                {
                    // One row per card used, all sharing checkID; the four reader arrays are read
                    // at the same index, so each must be at least as long as CardNos.
                    for (int i = 0; i < machine.CardNos.Length; i++)
                    {
                        DataRow drDeposit = depositTable.NewRow();
                        depositTable.Rows.Add(drDeposit);

                        drDeposit["CheckID"] = checkID;
                        drDeposit["DepositCardNo"] = machine.CardNos[i].Trim();
                        // The trimmed amount string is converted to decimal by the DataRow when
                        // assigned to the decimal column.
                        drDeposit["Amount"] = machine.PayAmounts[i].Trim();
                        drDeposit["SequenceNo"] = machine.SequenceNos[i].Trim();
                        drDeposit["BusiManID"] = machine.BusiManIDs[i].Trim();
                    }
                }

                return depositTable;
            }
            finally
            {
                // Runs on success, failure and exception alike so the reader's port is released.
                if (machine != null)
                {
                    machine.Close();
                }
            }
        }
        
        /// <summary>
        /// IO通讯
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        private static bool IOExchange(string amount)
        {
            machine = GetPosMachineObject();
            // Timeout and port are assigned before Init, and the timeout is re-read from options
            // on every exchange.
            machine.TranTimeOut = GenericObject.ConvertToInt(RegentGeneric.GetOptions("PosMachineTimeOut"));

            machine.CommPort = GetPort();
            machine.Init();

            machine.Amount = amount;

            // True when the reader reports success; Pay then reads the card details back from the
            // reader's arrays.
            return machine.Pay();
        }

        /// <summary>
        /// 退货
        /// </summary>
        /// <param name="checkID"></param>
        /// <param name="amount"></param>
        /// <param name="cardNo"></param>
        /// <param name="sequenceNo"></param>
        /// <returns></returns>
        public static bool Return(string checkID,string amount,string cardNo, string sequenceNo,string busiManID)
        {
            try
            {
                //IO通讯
                if (IOExchangeReturn(amount,cardNo,sequenceNo,busiManID) != true)
                {
                    Utility.ShowMessage("退货失败，POS机未能正确响应。");
                    return false; //若POS机通讯失败，直接退出
                }

                return true;
            }
            finally
            {
                if (machine != null)
                {
                    machine.Close();
                }
            }
        }

        /// <summary>
        /// IO通讯
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        private static bool IOExchangeReturn(string amount, string cardNo, string sequenceNo, string busiManID)
        {
            machine = GetPosMachineObject();
            machine.TranTimeOut = GenericObject.ConvertToInt(RegentGeneric.GetOptions("PosMachineTimeOut"));
            machine.CommPort = GetPort();
            machine.Init();

            // The refund names the original sale through the card number, sequence number and
            // BusiManID given by the caller.
            machine.Amount = amount;
            machine.CardNo = cardNo;
            machine.SequenceNo = sequenceNo;
            machine.BusiManID = busiManID;

            return machine.PayReturn();
        }


        /// <summary>
        /// 取得刷卡器通讯端口
        /// </summary>
        /// <returns></returns>
        public static string GetPort()
        {

            // Normalises the registry value to a port name, defaulting to port 1: "COM3 " becomes
            // "com3", then "3", then "Com3"; "0" or "com" gives "Com1".
            string code = GenericObject.GetRegeditValue("PosMachinePort", "1").ToString().Trim();
            code = code.ToLower();

            code = code.Replace("com", "");
            if (code == "" || code == "0")
            {
                code = "1";
            }
            return "Com" + code.Trim();
        }

        /// <summary>
        /// 取得POS机版本
        /// </summary>
        /// <returns></returns>
        public static string GetPosMachineVersion()
        {
            PosMachine2 posMachine = null;

            try
            {
                posMachine = new PosMachine2();
                posMachine.CommPort = GetPort();
                posMachine.TranTimeOut = GenericObject.ConvertToInt(RegentGeneric.GetOptions("PosMachineTimeOut"));

                posMachine.Init();

                // The version query always goes through PosMachine2, whichever reader type is
                // later chosen.
                string version = posMachine.GetVersion();

                // Stores the result so GetPosMachineObject can reuse it.
                _Version = version;

                return version;
            }
            finally
            {
                if (posMachine != null)
                {
                    posMachine.Close();
                }
            }
        }

        /// <summary>
        /// 传回IPosMachine的实现对象
        /// </summary>
        /// <returns></returns>
        public static IPosMachine GetPosMachineObject()
        {
            IPosMachine machine;
            if (_Version == null)
            {
                // Opens and closes a reader once just to learn its version before the working
                // reader is created.
                _Version = GetPosMachineVersion();
            }

            // Only the exact string "100" selects PosMachine2; any other version falls back to
            // PosMachine.
            if (_Version == "100")
            {
                machine = new PosMachine2();
            }
            else
            {
                machine = new PosMachine();
            }

            return machine;

        }
    }
}
