/*
 * Holds a decimal sum for one pair of inventory and location ids.
 */
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.BillPage
{
    public class ConsignInSum
    {
        public long idInv;
        public long idLoc;
        public decimal sum;
    }
}
