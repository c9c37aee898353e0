using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class DBOperateService : IDBOperateService
    {
        private readonly IDBOperateRepository repository;

        public DBOperateService(IDBOperateRepository repository)
        {
            this.repository = repository;
        }

        public void BackUp(string path)
        {
            repository.BackUp(path);
        }

        public void Restore(string path)
        {
            repository.Restore(path);
        }

        public void DeleteCompany(long IDAB)
        {
            repository.DeleteCompany(IDAB);
        }
    }
}
