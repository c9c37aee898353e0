/*
 * Looks up, lists and saves the locations of one IDAB through its own Entities context, turning
 * TLocation rows into Location models.
 */
using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    public class LocationRepository:ILocationRepository
    {
        private Entities entities = new Entities();

        /// <summary>
        /// Matches the exact name within IDAB and returns the first match or null; IsConsignmnet
        /// keeps its default value here.
        /// </summary>
        public Location GetLocation(long IDAB, string location)
        {
            return (from a in entities.TLocation
                    where a.FIDAB == IDAB && a.FName == location
                    select new Location
                    {
                        IDAB = a.FIDAB,
                        Name = a.FName,
                        IDLocation = a.FIDLocation,
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Returns an unexecuted query, so the filter runs when the caller enumerates it.
        /// </summary>
        public IQueryable<Location> GetList(long IDAB)
        {
            return (from a in entities.TLocation
                    where a.FIDAB == IDAB
                    select new Location
                    {
                        IDAB = a.FIDAB,
                        Name = a.FName,
                        IDLocation = a.FIDLocation,
                        IsConsignmnet = a.FIsConsignment
                    });
        }

        public void Save(Location location)
        {
            TLocation fLocation = null;
            // A positive IDLocation is searched within the same IDAB; if nothing is found, the
            // location is inserted as new.
            if (location.IDLocation > 0)
            {
                fLocation = (from c in entities.TLocation where c.FIDAB == location.IDAB && c.FIDLocation == location.IDLocation select c).FirstOrDefault();
            }

            if (fLocation != null)
            {
                // Only the name changes on an existing row.
                fLocation.FName = location.Name;
                entities.SaveChanges();
            }
            else
            {
                fLocation = new TLocation();
                fLocation.FIDAB = location.IDAB;
                fLocation.FName = location.Name;
                entities.AddToTLocation(fLocation);
                entities.SaveChanges();
            }
        }
    }
}
