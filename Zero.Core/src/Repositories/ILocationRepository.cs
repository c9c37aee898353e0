/*
 * Declares lookup of a location by its string within an IDAB, listing an IDAB's locations, and
 * saving one.
 */
using System.Linq;
using Zero.Core.Model;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface ILocationRepository
    {
        Location GetLocation(long IDAB,string location);

        IQueryable<Location> GetList(long IDAB);

        void Save(Location location);
    }
}
