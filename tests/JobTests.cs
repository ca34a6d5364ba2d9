/*
 * Drives the pickup-card windows and DepositPay end to end through a per-test data file and
 * environment settings, and checks the stored entries, the grid and the message texts. Each test
 * gets a fresh instance, so the constructor and Dispose bracket every test: the constructor points
 * the entry store at a new temporary file, puts card C1 and version 100 in place and re-reads the
 * version; Dispose closes every window still open and deletes the file. Seed and Stored reach the
 * store directly, around what the forms do. Ui.Run answers the modal dialogs in the order listed
 * while a click waits in them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Regent.Common;
using Xunit;

namespace Enhancement.Tests
{
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Shop 001 and user u1 are what the tests expect to come back as Customer_ID and Operator
        /// on saved entries, and the shop that Inquire filters by.
        /// </summary>
        readonly GlobalRegent _GlobalRegent = new GlobalRegent { ShopID = "001", UserID = "u1" };
        /// <summary>
        /// A unique name per test, so entries saved by one test never show up in another.
        /// </summary>
        readonly string _DataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

        public JobTests()
        {
            Environment.SetEnvironmentVariable("DEPOSIT_CARD_FILE", _DataFile);
            Environment.SetEnvironmentVariable("POS_CARD", "C1");
            Environment.SetEnvironmentVariable("POS_VERSION", "100");
            // Re-read after POS_VERSION is set; the window and PosMachine2 tests show that a
            // changed version takes effect only after this call.
            DepositPay.GetPosMachineVersion();
        }

        public void Dispose()
        {
            // Copied to a list first, because closing a form removes it from Application.OpenForms
            // while it is being walked.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Close();
            }
            // File.Delete does not throw when the file is absent, which covers tests that never
            // save.
            File.Delete(_DataFile);
        }

        /// <summary>
        /// Writes one entry straight to the store, bypassing the forms; the shop goes into
        /// Customer_ID.
        /// </summary>
        static void Seed(string shop, string card, decimal amount, string sequenceNo, DateTime time)
        {
            WebServiceRegentModule module = new WebServiceRegentModule();
            // An empty filter finds every entry, and Clone copies only the table's columns, so
            // this gives an empty table with the store's schema.
            DataSet ds = module.DepositCardFind(Utility.GetFilterDataSet()).Clone();
            // Values follow the column order CardID, Amount, Bounty, SequenceNo, BusiManID,
            // Operator, DepositTime, Customer_ID, CustomerAbbrev, Type, CardID2.
            ds.Tables[0].Rows.Add(card, amount, 0m, sequenceNo, "01", "u0", time, shop, "", "增提", "");
            module.DepositCardSave(ds, true);
            // A refused save sets ReturnID to -1, for example a second seed with the same
            // SequenceNo and a same-signed amount.
            Assert.True(module.ReturnID >= 0);
        }

        /// <summary>
        /// Every entry persisted in the data file, read back through an empty filter.
        /// </summary>
        static DataRowCollection Stored()
        {
            return new WebServiceRegentModule().DepositCardFind(Utility.GetFilterDataSet()).Tables[0].Rows;
        }

        DepositCardForm Open()
        {
            DepositCardForm form = new DepositCardForm(_GlobalRegent);
            form.Show();
            // Lets queued window messages run, so the form has finished showing before it is
            // inspected.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Reads the private field by name, so renaming the grid's field breaks every test that
        /// uses it.
        /// </summary>
        static DataGridView Grid(DepositCardForm form)
        {
            return Ui.Field<DataGridView>(form, "dataGridViewRegent1");
        }

        static DataTable Rows(DepositCardForm form)
        {
            return (DataTable)Grid(form).DataSource;
        }

        /// <summary>
        /// Setting the current cell picks the row that Rollback acts on.
        /// </summary>
        static void Focus(DepositCardForm form, int row)
        {
            Grid(form).CurrentCell = Grid(form).Rows[row].Cells["CardID"];
        }

        [Fact]
        public void Window_ShowsCaptionedColumns_AndTransferOnlyForVersion100()
        {
            DepositCardForm form = Open();
            DataGridView grid = Grid(form);
            Assert.Equal("卡号", grid.Columns["CardID"].HeaderText);
            Assert.Equal("增提时间", grid.Columns["DepositTime"].HeaderText);
            Assert.False(grid.Columns["Type"].Visible);
            Assert.False(grid.Columns["CardID2"].Visible);
            Assert.True(Ui.Field<Button>(form, "btnTransfer").Enabled);

            // A version other than 100, re-read before a second window is opened, must leave
            // Transfer disabled.
            Environment.SetEnvironmentVariable("POS_VERSION", "99");
            DepositPay.GetPosMachineVersion();
            Assert.False(Ui.Field<Button>(Open(), "btnTransfer").Enabled);
        }

        [Fact]
        public void Close_EndsTheWindow()
        {
            DepositCardForm form = Open();
            Ui.Click(form, "btnCancel");
            Assert.True(form.IsDisposed);
            // Cancel on a non-modal window closes it, and a closed non-modal form is disposed.
            Assert.Equal(DialogResult.No, form.DialogResult);
        }

        [Fact]
        public void Inquire_ListsThisShopsEntriesOnA24HourClock()
        {
            // 14.5 hours after midnight is 14:30; a 24-hour format shows it as 14:30:00, where a
            // 12-hour one would not.
            Seed("001", "C1", 100, "S1", DateTime.Today.AddHours(14.5));
            Seed("002", "C2", 200, "S2", DateTime.Today);
            DepositCardForm form = Open();
            Ui.Click(form, "btnInquire");

            Assert.Equal(new object[] { "C1" }, Rows(form).Rows.Cast<DataRow>().Select(r => r["CardID"]));
            Assert.Equal("卡号", Grid(form).Columns["CardID"].HeaderText);
            Assert.EndsWith("14:30:00", (string)Grid(form).Rows[0].Cells["DepositTime"].FormattedValue);
        }

        [Fact]
        public void TopUp_ThroughTheTerminal_IsSavedAndListed()
        {
            DepositCardForm form = Open();
            // The click waits in the modal DepositForm until the step enters the amount and bounty
            // and confirms; the card C1 comes from the constructor's settings.
            Ui.Run(() => Ui.Click(form, "btnOK"), Ui.On<DepositForm>(f =>
            {
                Ui.Field<Control>(f, "txtAmount").Text = "100";
                Ui.Field<Control>(f, "txtBounty").Text = "10";
                Ui.Click(f, "btnOK");
            }));

            DataRow row = Rows(form).Rows.Cast<DataRow>().Single();
            // BusiManID "01" does not come from the form or the test's data, yet the test expects
            // it on terminal top-ups.
            Assert.Equal(new object[] { "C1", 100m, 10m, "01", "u1", "001", "增提" },
                new[] { "CardID", "Amount", "Bounty", "BusiManID", "Operator", "Customer_ID", "Type" }.Select(c => row[c]));
            Assert.NotEqual("", row["SequenceNo"]);
        }

        [Fact]
        public void TopUp_RefusesNoAmountAndSavesNothingWithNoCard()
        {
            // With no card set, the terminal step is expected to fail after the amount check has
            // passed.
            Environment.SetEnvironmentVariable("POS_CARD", null);
            DepositCardForm form = Open();
            // The steps run in order: an empty confirm gets the amount message and leaves
            // DepositForm open; a second confirm with 100 gets the terminal failure; then Cancel.
            var messages = Ui.Run(() => Ui.Click(form, "btnOK"),
                Ui.On<DepositForm>(f => Ui.Click(f, "btnOK")),
                Ui.Message,
                Ui.On<DepositForm>(f =>
                {
                    Ui.Field<Control>(f, "txtAmount").Text = "100";
                    Ui.Click(f, "btnOK");
                }),
                Ui.Message,
                Ui.On<DepositForm>(f => Ui.Click(f, "btnCancel")));

            Assert.Equal(new[] { "请输入金额", "增提失败，POS机未能正确响应。" }, messages);
            Assert.Empty(Stored());
        }

        [Fact]
        public void ManualTopUp_RefusesAnEmptyCardThenSaves()
        {
            DepositCardForm form = Open();
            // btnInput opens DepositInputForm over DepositForm; its first confirm, with no card
            // number, must be refused with a message before the filled-in confirm is saved.
            var messages = Ui.Run(() => Ui.Click(form, "btnOK"),
                Ui.On<DepositForm>(f =>
                {
                    Ui.Field<Control>(f, "txtAmount").Text = "50";
                    Ui.Click(f, "btnInput");
                }),
                Ui.On<DepositInputForm>(f => Ui.Click(f, "btnOK")),
                Ui.Message,
                Ui.On<DepositInputForm>(f =>
                {
                    f.CardNo = "C9";
                    f.SequenceNo = "M1";
                    f.BusimanID = "02";
                    Ui.Click(f, "btnOK");
                }));

            Assert.Equal(new[] { "请输入卡号" }, messages);
            DataRow row = Rows(form).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "C9", 50m, "M1", "02", "增提" },
                new[] { "CardID", "Amount", "SequenceNo", "BusiManID", "Type" }.Select(c => row[c]));
        }

        [Fact]
        public void ManualTopUp_WithAStoredSequenceNo_IsRefusedAndTheDialogStays()
        {
            // S1 is already stored with a positive amount, so a manual top-up reusing S1 with 100
            // is refused by the store's same-sign rule.
            Seed("001", "C1", 100, "S1", DateTime.Now);
            DepositCardForm form = Open();
            var messages = Ui.Run(() => Ui.Click(form, "btnOK"),
                Ui.On<DepositForm>(f =>
                {
                    Ui.Field<Control>(f, "txtAmount").Text = "100";
                    Ui.Click(f, "btnInput");
                }),
                Ui.On<DepositInputForm>(f =>
                {
                    f.CardNo = "C1";
                    f.SequenceNo = "S1";
                    f.BusimanID = "01";
                    Ui.Click(f, "btnOK");
                }),
                Ui.Message,
                Ui.On<DepositForm>(f => Ui.Click(f, "btnCancel")));

            // The refusal message names the sequence number, and only the seeded entry remains
            // stored.
            Assert.Contains("S1", messages.Single());
            Assert.Single(Stored());
        }

        [Fact]
        public void Transfer_ThroughTheTerminal_MovesFromTheFirstCardToTheSecond()
        {
            // Two cards, separated by a comma: the assertions expect the first as CardID, the
            // source, and the second as CardID2, the target.
            Environment.SetEnvironmentVariable("POS_CARD", "A1,B2");
            DepositCardForm form = Open();
            Ui.Run(() => Ui.Click(form, "btnTransfer"), Ui.On<TransferForm>(f =>
            {
                Ui.Field<Control>(f, "txtAmount").Text = "30";
                Ui.Click(f, "btnOK");
            }));

            DataRow row = Rows(form).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "A1", "B2", 30m, 0m, "转提" },
                new[] { "CardID", "CardID2", "Amount", "Bounty", "Type" }.Select(c => row[c]));
        }

        [Fact]
        public void ManualTransfer_IsSaved()
        {
            DepositCardForm form = Open();
            // Same path as a manual top-up, but from btnTransfer through TransferForm to
            // TransferInputForm.
            Ui.Run(() => Ui.Click(form, "btnTransfer"),
                Ui.On<TransferForm>(f =>
                {
                    Ui.Field<Control>(f, "txtAmount").Text = "40";
                    Ui.Click(f, "btnInput");
                }),
                Ui.On<TransferInputForm>(f =>
                {
                    f.CardNoFrom = "A1";
                    f.CardNoTo = "B2";
                    f.SequenceNo = "T1";
                    f.BusimanID = "03";
                    Ui.Click(f, "btnOK");
                }));

            DataRow row = Rows(form).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "A1", "B2", 40m, "T1", "转提" },
                new[] { "CardID", "CardID2", "Amount", "SequenceNo", "Type" }.Select(c => row[c]));
        }

        [Fact]
        public void Rollback_ReversesTodaysTopUpOnce()
        {
            // Dated now, so it counts as today's entry and may be reversed.
            Seed("001", "C1", 100, "S1", DateTime.Now);
            DepositCardForm form = Open();
            Ui.Click(form, "btnInquire");

            var messages = Ui.Run(() => Ui.Click(form, "btnRollback"), Ui.Message);
            Assert.Equal(new[] { "增提撤消成功" }, messages);
            Assert.Equal(new object[] { 100m, -100m }, Rows(form).Rows.Cast<DataRow>().Select(r => r["Amount"]));
            Assert.Equal(2, Stored().Count);

            Focus(form, 0);
            // The store now holds S1 with +100 and with -100; a second reversal would add another
            // negative S1, so the same-sign rule refuses it and the count stays 2.
            messages = Ui.Run(() => Ui.Click(form, "btnRollback"), Ui.Message);
            Assert.Contains("S1", messages.Single());
            Assert.Equal(2, Stored().Count);
        }

        [Fact]
        public void Rollback_RefusesAnEmptyListAnOldEntryANegativeOneAndAnAbsentCard()
        {
            DepositCardForm form = Open();
            var messages = Ui.Run(() => Ui.Click(form, "btnRollback"), Ui.Message);

            // In grid order these three rows give, in turn: an entry from yesterday, a negative
            // entry, and a card C7 that is not the C1 on the reader. The first message comes from
            // the rollback on the empty list above.
            Seed("001", "C1", 100, "S1", DateTime.Today.AddDays(-1));
            Seed("001", "C1", -50, "S2", DateTime.Now);
            Seed("001", "C7", 70, "S3", DateTime.Now);
            Ui.Click(form, "btnInquire");
            for (int row = 0; row < 3; row++)
            {
                Focus(form, row);
                messages.AddRange(Ui.Run(() => Ui.Click(form, "btnRollback"), Ui.Message));
            }

            // None of the refusals adds a row, so the grid still lists only the three seeds.
            Assert.Equal(new[] { "请选择要撤消的增提记录。", "只能撤消当天的增提记录。", "该增提记录不能撤消。", "增提撤消失败，POS机未能正确响应。" }, messages);
            Assert.Equal(3, Rows(form).Rows.Count);
        }

        [Fact]
        public void ScreenKeyboard_TypesIntoTheFieldThePointerLeft_AndClosesWithTheDialog()
        {
            DepositInputForm form = new DepositInputForm(10m);
            form.Show();
            // The keyboard is expected to type into the field that is active when the pointer
            // reaches the link, so the field is set before the mouse move.
            form.ActiveControl = Ui.Field<Control>(form, "txtCardNo");
            LinkLabel link = Ui.Field<LinkLabel>(form, "lnkKeyboard");
            Ui.Raise(link, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            Ui.Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));

            Form keyboard = Application.OpenForms.OfType<ScreenKeyboard.ScreenKeyboard>().Single();
            // Trace: 8, 80, 807, then backspace leaves 80, then 801.
            foreach (string key in new[] { "8", "0", "7", "←", "1" })
            {
                keyboard.Controls.OfType<Button>().Single(b => b.Text == key).PerformClick();
            }
            Assert.Equal("801", form.CardNo);

            form.Close();
            // The keyboard is owned by the dialog, so closing the dialog must take the keyboard
            // with it.
            Assert.True(keyboard.IsDisposed);
        }

        [Fact]
        public void Pay_TakesTheCardPresented_OrGivesAnEmptyTableWithAMessage()
        {
            // One row: the check number, the card on the reader, the amount parsed from 25.5, and
            // BusiManID "01".
            DataRow row = DepositPay.Pay("K1", "25.5").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "K1", "C1", 25.5m, "01" },
                new[] { "CheckID", "DepositCardNo", "Amount", "BusiManID" }.Select(c => row[c]));

            // Without a card, Pay is expected to show the failure message and return an empty
            // table rather than null.
            Environment.SetEnvironmentVariable("POS_CARD", null);
            DataTable table = null;
            var messages = Ui.Run(() => table = DepositPay.Pay("K2", "10"), Ui.Message);
            Assert.Equal(new[] { "刷提货卡失败，POS机未能正确响应。" }, messages);
            Assert.Empty(table.Rows);
        }

        [Fact]
        public void Return_NeedsTheCardOnTheReader()
        {
            // Succeeds only when the given card, C1, is the one on the reader; C2 gives false and
            // a message.
            Assert.True(DepositPay.Return("K1", "25.5", "C1", "S1", "01"));

            bool result = true;
            var messages = Ui.Run(() => result = DepositPay.Return("K1", "25.5", "C2", "S1", "01"), Ui.Message);
            Assert.False(result);
            Assert.Equal(new[] { "退货失败，POS机未能正确响应。" }, messages);
        }

        [Fact]
        public void GetPort_AcceptsEveryFormOfPosMachinePort()
        {
            // Writes the real current-user key that GetRegeditValue reads.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Regent"))
            {
                key.DeleteValue("PosMachinePort", false);
                Assert.Equal("Com1", DepositPay.GetPort());
                // Each pair is a stored value and the expected port: prefixes of any case are
                // accepted and spaces trimmed, while 0, com0 and an empty value fall back to Com1,
                // as an absent value does.
                foreach (var pair in new[] { "COM3:Com3", "com4:Com4", "5:Com5", " 6 :Com6", "0:Com1", "com0:Com1", ":Com1" })
                {
                    key.SetValue("PosMachinePort", pair.Split(':')[0]);
                    Assert.Equal(pair.Split(':')[1], DepositPay.GetPort());
                }
            }
        }

        [Fact]
        public void PosMachine2_IsPickedOnlyForVersion100()
        {
            // Version 100 from the constructor picks PosMachine2; 1000 is not treated as 100, so
            // it gives PosMachine.
            Assert.IsType<PosIO.PosMachine2>(DepositPay.GetPosMachineObject());
            Environment.SetEnvironmentVariable("POS_VERSION", "1000");
            Assert.Equal("1000", DepositPay.GetPosMachineVersion());
            Assert.IsType<PosIO.PosMachine>(DepositPay.GetPosMachineObject());
        }
    }
}
