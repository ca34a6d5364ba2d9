// Stand-in for the maker's Regent.Common and Regent.Generic framework and for the company's web
// service: the members that the module calls, each doing its work on this machine.
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Regent.Generic;

namespace Regent.Common
{
    public class GlobalRegent
    {
        public string ShopID { get; set; }
        public string UserID { get; set; }
    }

    public static class Utility
    {
        /// <summary>
        /// An empty filter: one table of field and value pairs that every entry found must match.
        /// </summary>
        public static DataSet GetFilterDataSet()
        {
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Filter");
            dt.Columns.Add("Field", typeof(string));
            dt.Columns.Add("Value", typeof(string));
            return ds;
        }

        public static void AddFilter(string field, object value, DataTable table)
        {
            table.Rows.Add(field, GenericObject.ConvertToString(value));
        }

        public static void ShowMessage(string message)
        {
            ShowMessage(message, "提示");
        }

        public static void ShowMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    public static class ExceptionManager
    {
        public static void ShowMessage(string message, string caption, string detail)
        {
            MessageBox.Show(message + Environment.NewLine + Environment.NewLine + detail, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public class WebServiceRegentGeneric
    {
        public DateTime GetServerDate()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// An option of the program, from the environment variable REGENT_OPTION_name; "" where unset.
        /// </summary>
        public string GetOptions(string name)
        {
            return Environment.GetEnvironmentVariable("REGENT_OPTION_" + name) ?? "";
        }
    }

    /// <summary>
    /// The company's web service for pickup-card entries. The entries are kept in the XML file that
    /// the environment variable DEPOSIT_CARD_FILE names (DepositCard.xml in the working folder where
    /// unset), so they outlive a run.
    /// </summary>
    public class WebServiceRegentModule
    {
        public int ReturnID { get; private set; }
        public string ReturnMessage { get; private set; }

        private static string FileName
        {
            get { return Environment.GetEnvironmentVariable("DEPOSIT_CARD_FILE") ?? "DepositCard.xml"; }
        }

        private static DataSet Load()
        {
            DataSet ds = new DataSet("DepositCards");
            if (File.Exists(FileName))
            {
                ds.ReadXml(FileName, XmlReadMode.ReadSchema);
                return ds;
            }
            DataTable dt = ds.Tables.Add("DepositCard");
            dt.Columns.Add("CardID", typeof(string));
            dt.Columns.Add("Amount", typeof(decimal));
            dt.Columns.Add("Bounty", typeof(decimal));
            dt.Columns.Add("SequenceNo", typeof(string));
            dt.Columns.Add("BusiManID", typeof(string));
            dt.Columns.Add("Operator", typeof(string));
            dt.Columns.Add("DepositTime", typeof(DateTime));
            dt.Columns.Add("Customer_ID", typeof(string));
            dt.Columns.Add("CustomerAbbrev", typeof(string));
            dt.Columns.Add("Type", typeof(string));
            dt.Columns.Add("CardID2", typeof(string));
            return ds;
        }

        /// <summary>
        /// The entries that match every row of the filter's first table.
        /// </summary>
        public DataSet DepositCardFind(DataSet filter)
        {
            DataSet ds = Load();
            foreach (DataRow row in ds.Tables[0].Select())
            {
                foreach (DataRow condition in filter.Tables[0].Rows)
                {
                    if (GenericObject.ConvertToString(row[(string)condition["Field"]]) != GenericObject.ConvertToString(condition["Value"]))
                    {
                        row.Delete();
                        break;
                    }
                }
            }
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// Appends the rows of the first table. All are refused when one has a SequenceNo already
        /// stored with an amount of the same sign: an entry recorded twice, a top-up reversed twice.
        /// </summary>
        public void DepositCardSave(DataSet ds, bool isNew)
        {
            DataSet stored = Load();
            DataTable dt = stored.Tables[0];
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string sequenceNo = GenericObject.ConvertToString(row["SequenceNo"]);
                int sign = Math.Sign(GenericObject.ConvertToDecimal(row["Amount"]));
                foreach (DataRow old in dt.Rows)
                {
                    if (GenericObject.ConvertToString(old["SequenceNo"]) == sequenceNo
                        && Math.Sign(GenericObject.ConvertToDecimal(old["Amount"])) == sign)
                    {
                        ReturnID = -1;
                        ReturnMessage = "交易参考号 " + sequenceNo + " 已有相同的记录，未保存。";
                        return;
                    }
                }

                DataRow newRow = dt.NewRow();
                foreach (DataColumn column in dt.Columns)
                {
                    if (row.Table.Columns.Contains(column.ColumnName))
                    {
                        newRow[column] = row[column.ColumnName];
                    }
                }
                dt.Rows.Add(newRow);
            }
            stored.WriteXml(FileName, XmlWriteMode.WriteSchema);
            ReturnID = ds.Tables[0].Rows.Count;
            ReturnMessage = "";
        }
    }
}

namespace Regent.Generic
{
    public static class GenericObject
    {
        public static decimal ConvertToDecimal(object value)
        {
            decimal result;
            decimal.TryParse(ConvertToString(value), out result);
            return result;
        }

        public static int ConvertToInt(object value)
        {
            int result;
            int.TryParse(ConvertToString(value), out result);
            return result;
        }

        public static string ConvertToString(object value)
        {
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
        }

        /// <summary>
        /// Full-width (SBC) letters, digits, signs and the full-width space to half-width (DBC).
        /// </summary>
        public static string ConvertSBCCaseToDBCCase(string text)
        {
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '\u3000')
                {
                    chars[i] = ' ';
                }
                else if (chars[i] >= '\uFF01' && chars[i] <= '\uFF5E')
                {
                    chars[i] = (char)(chars[i] - 0xFEE0);
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// A value under the program's key, HKEY_CURRENT_USER\Software\Regent; the default where absent.
        /// </summary>
        public static object GetRegeditValue(string name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Regent"))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }
    }
}
