/*
 * Declares project access by id alone or by IDAB plus name, a composable per-IDAB list, and save.
 */
using System.Linq;
using Zero.Core.Model;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface IProjectRepository
    {
        Project GetProject(long id);

        Project GetProject(long IDAB, string name);

        IQueryable<Project> GetProjects(long IDAB);

        void Save(Project project);
    }
}
