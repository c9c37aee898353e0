/*
 * Reads and writes project records through one Entities context per repository instance, mapping
 * table rows to Core.Model.Project objects. Lookups copy only the ids and name, and Save inserts
 * or updates a row and commits at once.
 */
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
        /// <summary>
        /// Shared by every call, so rows that Save loads stay tracked for later calls on the same
        /// instance.
        /// </summary>
        private Entities entities = new Entities();

        public Core.Model.Project GetProject(long IDAB, string name)
        {
            // Returns null when no row matches; if several rows share the name under one IDAB,
            // only the first is returned.
            return entities.TProject.Where(c => c.FIDAB == IDAB && c.FName == name).Select(c => new Project { IDProj = c.FIDProj, IDAB = c.FIDAB, Name = c.FName }).FirstOrDefault();
        }

        public Core.Model.Project GetProject(long id)
        {
            return entities.TProject.Where(c => c.FIDProj == id).Select(c => new Project { IDProj = c.FIDProj, IDAB = c.FIDAB, Name = c.FName }).FirstOrDefault();
        }

        public IQueryable<Core.Model.Project> GetProjects(long IDAB)
        {
            // Deferred query that runs only when enumerated, against this repository's context.
            return entities.TProject.Where(c => c.FIDAB == IDAB).Select(c => new Project { IDProj = c.FIDProj, IDAB = c.FIDAB, Name = c.FName });
        }

        public void Save(Core.Model.Project project)
        {
            // Both ids must match, so a project whose IDAB has changed is not found and is added
            // as a new row.
            TProject entity = entities.TProject.FirstOrDefault(c => c.FIDProj == project.IDProj && c.FIDAB == project.IDAB);
            if (entity == null)
            {
                entity = new TProject();
                entities.AddToTProject(entity);
            }
            entity.FIDAB = project.IDAB;
            entity.FName = project.Name;
            entity.FNO = project.NO;
            entity.FBudgetRevenue = project.BudgetRevenue;
            entity.FBudgetCost = project.BudgetCost;
            entity.FStartDate = project.Start;
            entity.FEndDate = project.End;
            entity.FDesc = project.Desc;
            entities.SaveChanges();
        }
    }
}
