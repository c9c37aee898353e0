/*
 * Declares database-level operations: backup to and restore from a path string, and deleting a
 * company by IDAB.
 */
using System.Data.SqlClient;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;

namespace Zero.Core.Repositories
{
    public interface IDBOperateRepository
    {
        void BackUp(string path);

        void Restore(string path);

        void DeleteCompany(long IDAB);
    }
}
