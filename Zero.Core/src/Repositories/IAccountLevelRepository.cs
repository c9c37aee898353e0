using System.Collections.Generic;
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface IAccountLevelRepository
    {
        AccountLevel Get(long IDAB, long IDAccountLevel);

        IList<AccountLevel> GetList(long IDAB);

        void Save(AccountLevel accountLevel);
    }
}
