using System.Data;

namespace Zero.Core.Model
{
    public class PPLReport
    {
        public DataTable taItem { get; set; }

        public DataTable taNatue { get; set; }

        public DataTable taProject { get; set; }
    }
}
