using System;
using System.Linq;
using Zero.Core.Infrastructure;
using Zero.Core.Model;

namespace Zero.Core.Transform
{
    // 页面分录 (Session) 变成记账分录: 明细记 dc 方, 付款 (Settle) 记反方, 另生成税及往来 (应收/应付) 分录
    public static class BillLines
    {
        public static Bill Balance(Bill bill, short dc, string arapNature, string taxNature)
        {
            Lines(bill, dc);
            bill.SettleAmount = bill.AccountEntries.Where(c => c.EntryType == EntryType.Settle).Sum(c => c.CurAmount);
            Add(bill, taxNature, bill.IDAcctTax, dc, bill.TaxAmount, bill.Date, bill.NoBill);
            Add(bill, arapNature, bill.IDAcctARAP, (short)-dc, bill.CurAmount + bill.TaxAmount - bill.SettleAmount, bill.Date, bill.NoBill);
            return bill;
        }

        // 凭证: 未定方向的分录以金额正负定借贷; 一站式记账 (balance) 每笔另记入余额科目 IDAcctBalance
        public static Bill Voucher(Bill bill, bool balance)
        {
            Lines(bill, 0);
            foreach (BillEntryAccount entry in bill.AccountEntries.ToList())
            {
                if (entry.DC == 0)
                {
                    entry.DC = entry.Amount < 0 ? EntryDC.Credit : EntryDC.Debit;
                    entry.Amount = Math.Abs(entry.Amount);
                    entry.CurAmount = Math.Abs(entry.CurAmount);
                }
                entry.Date = entry.Date.Year < 1900 ? bill.Date : entry.Date;
                entry.VoucherNo = string.IsNullOrEmpty(entry.VoucherNo) ? bill.NoBill : entry.VoucherNo;
                if (balance)
                {
                    Add(bill, "", bill.IDAcctBalance, (short)-entry.DC, entry.CurAmount, entry.Date, entry.VoucherNo);
                }
            }
            return bill;
        }

        public static Order Order(Order order, short dc)
        {
            order.InventoryEntries = order.InventoryEntries ?? new System.Collections.Generic.List<OrderEntryInv>();
            foreach (OrderEntryAccount entry in order.AccountEntries)
            {
                entry.IDAB = order.IDAB;
                entry.DBEntryID = entry.EntryID;
                entry.DC = dc;
                entry.Cur = order.Cur;
                entry.Rate = order.Rate;
                entry.CurAmount = Math.Round(entry.Amount * order.Rate, 2);
            }
            foreach (OrderEntryInv item in order.InventoryEntries)
            {
                item.ExtBaseSrcEntryID = item.AccountEntryID;
                item.DBAccountEntryID = item.AccountEntryID;
                item.OrderType = order.OrderType;
                item.Inout = dc == EntryDC.Credit ? -1 : 1;
                item.TaxRate = order.TaxRate;
            }
            return order;
        }

        // 各分录补齐账套、币别、本位币金额; dc 不为 0 时定明细方向 (付款反向)
        public static Bill Lines(Bill bill, short dc)
        {
            bill.InventoryEntries = bill.InventoryEntries ?? new System.Collections.Generic.List<BillEntryInv>();
            foreach (BillEntryAccount entry in bill.AccountEntries)
            {
                var items = bill.InventoryEntries.Where(c => c.AccountEntryID == entry.EntryID).ToList();
                entry.IDAB = bill.IDAB;
                entry.DBEntryID = entry.EntryID;
                entry.Cur = bill.Cur;
                entry.Rate = bill.Rate;
                entry.RefNo = entry.RefNo ?? "";
                entry.SettleType = entry.SettleType ?? "";
                if (entry.EntryType == EntryType.Common || entry.CurAmount == 0)
                {
                    entry.CurAmount = items.Any() ? items.Sum(c => c.CurAmount) : Math.Round(entry.Amount * bill.Rate, 2);
                }
                if (dc != 0)
                {
                    entry.DC = entry.EntryType == EntryType.Settle ? (short)-dc : dc;
                }
            }
            foreach (BillEntryInv item in bill.InventoryEntries)
            {
                item.BillType = bill.BillType;
                item.DBAccountEntryID = item.AccountEntryID;
                item.Inout = dc == EntryDC.Credit ? -1 : 1;
                item.TaxRate = bill.TaxRate;
                item.Desc = item.Desc ?? "";
                item.Location = item.Location ?? "";
            }
            return bill;
        }

        private static void Add(Bill bill, string nature, long IDAcct, short dc, decimal amount, DateTime date, string voucherNo)
        {
            if (amount == 0)
            {
                return;
            }
            long entryID = bill.AccountEntries.Select(c => c.EntryID).DefaultIfEmpty().Max() + 1;
            bill.AccountEntries.Add(new BillEntryAccount
            {
                IDAB = bill.IDAB, EntryID = entryID, DBEntryID = entryID, EntryType = EntryType.Total, NoNature = nature, IDAcct = IDAcct, DC = dc,
                Cur = bill.Cur, Rate = bill.Rate, CurAmount = amount, Amount = Math.Round(amount / bill.Rate, 2), Desc = bill.Desc ?? "", RefNo = "", SettleType = "",
                Date = date, VoucherNo = voucherNo
            });
        }
    }
}
