/*
 * Location service contract matching the repository's lookup and save, returning lists as IList
 * instead of IQueryable.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface ILocationService
    {
        Location GetLocation(long IDAB,string location);

        IList<Location> GetList(long IDAB);

        void Save(Location location);
    }
}
