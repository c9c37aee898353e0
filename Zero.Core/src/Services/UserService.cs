using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class UserService : IUserService
    {
        private readonly IUserRepository repository;

        public UserService(IUserRepository repository)
        {
            this.repository = repository;
        }

        public List<User> GetUsers(long IDAB)
        {
            return repository.GetUsers(IDAB);
        }

        public User GetUser(long IDAB, long IDUser)
        {
            return repository.GetUser(IDAB, IDUser);
        }

        public void SaveUser(User user)
        {
            repository.SaveUser(user);
        }

        public bool IsExist(string no)
        {
            return repository.IsExist(no);
        }

        public bool IsExistEmail(string email)
        {
            return repository.IsExistEmail(email);
        }

        public void DeleteUser(long IDUser)
        {
            repository.DeleteUser(IDUser);
        }
    }
}
