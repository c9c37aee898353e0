using System.Data;

namespace Zero.Core.Model
{
    public class IMReport
    {
        public DataTable category { get; set; }

        public DataTable inventory { get; set; }

        public DataTable location { get; set; }

        public DataTable tBillEntryInv { get; set; }
    }
}
