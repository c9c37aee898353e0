using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class ProjectService : IProjectService
    {
        private readonly IProjectRepository repository;

        public ProjectService(IProjectRepository repository)
        {
            this.repository = repository;
        }

        public Project GetProject(long IDAB, string name)
        {
            return repository.GetProject(IDAB, name);
        }
    }
}
