using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class LocationService : ILocationService
    {
        private readonly ILocationRepository repository;

        public LocationService(ILocationRepository repository)
        {
            this.repository = repository;
        }

        public Location GetLocation(long IDAB, string location)
        {
            return repository.GetLocation(IDAB, location);
        }

        public IList<Location> GetList(long IDAB)
        {
            return repository.GetList(IDAB).ToList();
        }

        public void Save(Location location)
        {
            repository.Save(location);
        }
    }
}
