using Zero.DatabaseProvider;
using Zero.WebHelper;
using QuadaVan.Table;

namespace QuadaVan.BillPage
{
    public class ConsignInSum
    {
        public long idInv;
        public long idLoc;
        public decimal sum;
    }
}
