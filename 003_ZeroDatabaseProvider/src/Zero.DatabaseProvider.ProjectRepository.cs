using System.Linq;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// Repository for getting and setting projects
    /// </summary>
    public partial class ProjectRepository : IProjectRepository
    {
        private Entities entities = new Entities();

        public Core.Model.Project GetProject(long IDAB, string name)
        {
            return entities.TProject.Where(c => c.FIDAB == IDAB && c.FName == name).Select(c => new Project { IDProj = c.FIDProj, IDAB = c.FIDAB, Name = c.FName }).FirstOrDefault();
        }
    }
}
