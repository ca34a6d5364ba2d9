// Stand-in for the card terminal's driver (PosIO). The terminal on the serial port is a device and is
// not rebuilt: the cards on its reader come from the environment variable POS_CARD (comma-separated,
// in the order presented) and its version from POS_VERSION (100 where unset). With no card presented
// a transaction returns false, as the terminal does when it times out.
using System;

namespace PosIO
{
    public interface IPosMachine
    {
        string CommPort { get; set; }
        int TranTimeOut { get; set; }
        string Amount { get; set; }
        string CardNo { get; set; }
        string CardNoTo { get; }
        string SequenceNo { get; set; }
        string BusiManID { get; set; }
        string[] CardNos { get; }
        string[] PayAmounts { get; }
        string[] SequenceNos { get; }
        string[] BusiManIDs { get; }

        void Init();
        void Close();
        bool Pay();
        bool PayReturn();
        bool DepositRollback();
        bool Deposit();
        bool Transfer();
    }

    public class PosMachine : IPosMachine
    {
        private static long _LastSequenceNo;

        public string CommPort { get; set; }
        public int TranTimeOut { get; set; }
        public string Amount { get; set; }
        public string CardNo { get; set; }
        public string CardNoTo { get; protected set; }
        public string SequenceNo { get; set; }
        public string BusiManID { get; set; }
        public string[] CardNos { get; private set; }
        public string[] PayAmounts { get; private set; }
        public string[] SequenceNos { get; private set; }
        public string[] BusiManIDs { get; private set; }

        public void Init() { }
        public void Close() { }

        protected static string[] CardsPresented()
        {
            string cards = Environment.GetEnvironmentVariable("POS_CARD") ?? "";
            return cards.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// A transaction that went through: a new reference number, and the terminal's operator.
        /// </summary>
        protected bool Done()
        {
            lock (typeof(PosMachine))
            {
                _LastSequenceNo = Math.Max(_LastSequenceNo + 1, DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond % 1000000000000);
                SequenceNo = _LastSequenceNo.ToString("D12");
            }
            BusiManID = "01";
            return true;
        }

        public bool Pay()
        {
            if (!Deposit())
            {
                return false;
            }
            CardNos = new[] { CardNo };
            PayAmounts = new[] { Amount };
            SequenceNos = new[] { SequenceNo };
            BusiManIDs = new[] { BusiManID };
            return true;
        }

        public bool PayReturn()
        {
            return Array.IndexOf(CardsPresented(), CardNo) >= 0 && Done();
        }

        public bool DepositRollback()
        {
            return PayReturn();
        }

        public bool Deposit()
        {
            string[] cards = CardsPresented();
            if (cards.Length == 0)
            {
                return false;
            }
            CardNo = cards[0];
            return Done();
        }

        public virtual bool Transfer()
        {
            return false;
        }
    }

    public class PosMachine2 : PosMachine
    {
        public string GetVersion()
        {
            return Environment.GetEnvironmentVariable("POS_VERSION") ?? "100";
        }

        /// <summary>
        /// Reads the source card, then the target card, and moves the amount between them.
        /// </summary>
        public override bool Transfer()
        {
            string[] cards = CardsPresented();
            if (cards.Length < 2)
            {
                return false;
            }
            CardNo = cards[0];
            CardNoTo = cards[1];
            return Done();
        }
    }
}
