namespace Zero.Core.Model
{
    public class QueryKeyBusinessEntity
    {
        public long IDAB { get; set; }

        public int PageCount { get; set; }

        public int PageIndex { get; set; }

        public int RowNumber { get; set; }

        public decimal RowTotal { get; set; }
    }
}
