/*
 * Service contract with the same backup, restore and company deletion operations as
 * IDBOperateRepository.
 */
using System.Data.SqlClient;
using System.Transactions;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IDBOperateService
    {
        void BackUp(string path);

        void Restore(string path);

        void DeleteCompany(long IDAB);
    }
}
