using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class InforService : IInforService
    {
        private readonly IInforRepository repository;

        public InforService(IInforRepository repository)
        {
            this.repository = repository;
        }

        public string GetInfor(string key)
        {
            return repository.GetInfor(key);
        }

        public void SetInfor(string key, string value)
        {
            repository.SetInfor(key, value);
        }
    }
}
