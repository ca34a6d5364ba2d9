// The start: does the host program's part and no more. The shop and the user come from the
// environment variables REGENT_SHOP_ID and REGENT_USER_ID.
using System;
using System.Data;
using System.Windows.Forms;
using Enhancement;
using Regent.Common;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        GlobalRegent gr = new GlobalRegent();
        gr.ShopID = Environment.GetEnvironmentVariable("REGENT_SHOP_ID") ?? "001";
        gr.UserID = Environment.GetEnvironmentVariable("REGENT_USER_ID") ?? "admin";

        // The host reads the terminal's version at start, so that the window can enable 转提.
        DepositPay.GetPosMachineVersion();

        if (args.Length == 3 && args[0] == "pay")
        {
            foreach (DataRow row in DepositPay.Pay(args[1], args[2]).Rows)
            {
                Console.WriteLine(string.Join("\t", row.ItemArray));
            }
        }
        else if (args.Length == 6 && args[0] == "return")
        {
            Console.WriteLine(DepositPay.Return(args[1], args[2], args[3], args[4], args[5]));
        }
        else
        {
            Application.Run(new DepositCardForm(gr));
        }
    }
}
