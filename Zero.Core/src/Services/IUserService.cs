/*
 * Declares the same user operations with the same signatures as IUserRepository, so an
 * implementation can map each call directly onto it.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IUserService
    {
        List<User> GetUsers(long IDAB);

        User GetUser(long IDAB, long IDUser);

        void SaveUser(User user);

        bool IsExist(string no);

        bool IsExistEmail(string email);

        void DeleteUser(long IDUser);
    }
}
