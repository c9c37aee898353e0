/*
 * Declares account level fetch by IDAB and level id, listing per IDAB, and save.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public interface IAccountLevelService
    {
        AccountLevel Get(long IDAB, long IDAccountLevel);

        IList<AccountLevel> GetList(long IDAB);

        void Save(AccountLevel accountLevel);
    }
}
