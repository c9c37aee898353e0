/*
 * Maps account-level rows of one IDAB between the TAccountLevel table and the AccountLevel model.
 * The two queries project rows into new model objects. Save writes a model back by updating the
 * matching row or adding a new one. All methods share one Entities context created with the
 * repository.
 */
using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public class AccountLevelRepository : IAccountLevelRepository
    {
        /// <summary>
        /// One context per repository instance, so rows Save looks up stay tracked until its
        /// SaveChanges call.
        /// </summary>
        private Entities entities = new Entities();

        #region IAccountLevelRepository 成员

        /// <summary>
        /// Matches on both IDAB and IDAccountLevel and returns null when no row matches.
        /// </summary>
        public AccountLevel Get(long IDAB, long IDAccountLevel)
        {
            var AccountLevel = from a in entities.TAccountLevel
                               where a.FIDAB == IDAB && a.FIDAccountLevel == IDAccountLevel
                               select new AccountLevel
                               {
                                   IDAB = a.FIDAB,
                                   Name = a.FName,
                                   NO = a.FNO,
                                   IDAccountLevel = a.FIDAccountLevel
                               };
            return AccountLevel.FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty list, not null, when the IDAB has no rows.
        /// </summary>
        public IList<AccountLevel> GetList(long IDAB)
        {
            var AccountLevel = from a in entities.TAccountLevel
                               where a.FIDAB == IDAB
                               select new AccountLevel
                               {
                                   IDAB = a.FIDAB,
                                   Name = a.FName,
                                   NO = a.FNO,
                                   IDAccountLevel = a.FIDAccountLevel
                               };
            return AccountLevel.ToList();
        }



        #endregion

        public void Save(AccountLevel accountLevel)
        {
            TAccountLevel TAccountLevel;
            TAccountLevel = null;
            // An ID of zero or less skips the lookup, so such a model is always inserted.
            if (accountLevel.IDAccountLevel > 0)
            {
                TAccountLevel = (from c in entities.TAccountLevel
                                 where c.FIDAB == accountLevel.IDAB && c.FIDAccountLevel == accountLevel.IDAccountLevel
                                 select c).FirstOrDefault();
            }
            if (TAccountLevel != null)
            {
                // Only the name is written back; NO on an existing row stays unchanged.
                TAccountLevel.FName = accountLevel.Name;
                entities.SaveChanges();
               
            }
            else
            {
                // Reached for a new model, or when its ID matched no row under that IDAB;
                // FIDAccountLevel is not assigned here.
                TAccountLevel = new TAccountLevel();
                TAccountLevel.FIDAB = accountLevel.IDAB;
                TAccountLevel.FNO = accountLevel.NO;
                TAccountLevel.FName = accountLevel.Name;
                entities.AddToTAccountLevel(TAccountLevel);
                entities.SaveChanges();
            }
        }


    }
}
