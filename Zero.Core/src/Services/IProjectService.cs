/*
 * Exposes only project lookup by IDAB and name.
 */
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IProjectService
    {
        Project GetProject(long IDAB, string name);
    }
}
