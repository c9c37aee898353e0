namespace Zero.WebHelper
{
    // jqGrid 数据: { page, total, records, rows, userdata }
    public class JsonGrid<TRecords, TTotal, TRows, TUserData>
    {
        public JsonGrid(TRecords records, TTotal total, TRows rows, TUserData userdata)
        {
            this.page = 1;
            this.records = records;
            this.total = total;
            this.rows = rows;
            this.userdata = userdata;
        }

        public int page { get; set; }

        public TTotal total { get; set; }

        public TRecords records { get; set; }

        public TRows rows { get; set; }

        public TUserData userdata { get; set; }
    }

    public class JsonGrid<TRecords, TPage, TTotal, TRows, TUserData>
    {
        public JsonGrid(TRecords records, TPage page, TTotal total, TRows rows, TUserData userdata)
        {
            this.records = records;
            this.page = page;
            this.total = total;
            this.rows = rows;
            this.userdata = userdata;
        }

        public TPage page { get; set; }

        public TTotal total { get; set; }

        public TRecords records { get; set; }

        public TRows rows { get; set; }

        public TUserData userdata { get; set; }
    }

    // jqGrid 表尾合计
    public class AnyTypeFooter<T>
    {
        public AnyTypeFooter(T amount)
        {
            this.Amount = amount;
        }

        public T Amount { get; set; }
    }
}
