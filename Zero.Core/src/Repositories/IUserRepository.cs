/*
 * Declares user storage operations: the reads are scoped by IDAB, while the existence checks and
 * deletion carry no IDAB argument and take only a number, email or user id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Transactions;
using Zero.Core.Model;
using Zero.Core.Infrastructure;

namespace Zero.Core.Repositories
{
    public interface IUserRepository
    {
        List<User> GetUsers(long IDAB);

        User GetUser(long IDAB, long IDUser);

        void SaveUser(User user);

        bool IsExist(string no);

        bool IsExistEmail(string email);

        void DeleteUser(long IDUser);
    }
}
