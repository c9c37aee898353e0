/*
 * Reads and writes users of one account set (IDAB) through the shared Entities context held in the
 * field at the end of the class. GetUsers first works out a user limit, either from the TInfor
 * entry keyed "UserCount" or from the paid subscriptions active today. It then deletes the
 * non-admin accounts above that limit before returning every account of the set joined to its user
 * row. SaveUser inserts or updates a TUser; for a new user it also commits a TUserAccount link and
 * a fixed set of access-right rows. DeleteUser removes a user's links and user row inside one
 * TransactionScope.
 */
using System;
using System.Transactions;
using System.Collections.Generic; using System.Linq; using System.Text;  using Zero.Core.Repositories; using Zero.Core.Model;
namespace Zero.DatabaseProvider {

    /// <summary>
    /// 用户 - 数据访问
    /// </summary>
    public class UserRepository : IUserRepository {
        
        /// <summary>
        /// 取用户
        /// </summary>
        /// <param name="IDAB">账套ID</param>
        /// <returns></returns>
        public List<User> GetUsers(long IDAB) {
            int UserCount = 0;
            // Only the date part is kept, so the subscription window below is compared in whole
            // days.
            DateTime FNow = DateTime.Now.Date;
            var entities1 = from c in entities.TSubscribe 
                            where c.FIDAB == IDAB && c.FIsPaid == 1 
                            select c;

            // When this entry exists it alone sets the limit and subscriptions are ignored; an
            // unparsable value leaves UserCount at 0.
            TInfor entities2 = entities.TInfor.FirstOrDefault(c => c.FKey == "UserCount");
            if (entities2 != null) {
                Int32.TryParse(entities2.FValue, out UserCount);
            } else {
                if (entities != null && entities1.Count() > 0) {
                    foreach (TSubscribe q in entities1) {
                        // A subscription counts while today is between FPayDate and the day before
                        // FPayDate plus FPeriod months, both ends included. For example, paid on
                        // 15 Jan with a period of 3 is active through 14 Apr.
                        if (q.FPayDate <= FNow && FNow <= q.FPayDate.AddMonths(q.FPeriod).AddDays(-1)) {
                            UserCount += q.FUserAccount;
                        }
                    }
                }
            }

            // Admin accounts are left out, so they are neither counted against the limit nor
            // trimmed.
            var entities3 = from c in entities.TUserAccount where c.FIDAB == IDAB && c.FIsAdmin != 1 select c;
            // The list is ordered by FIDUser, so the accounts with the highest IDs are the ones
            // removed first.
            List<TUserAccount> entityList = entities3.OrderBy(c => c.FIDUser).ToList();
            TUser userEntity;
            if (entityList != null && entityList.Count() > 0) {
                int FCount = entityList.Count();
                // Trims from the end down to index UserCount. With 5 accounts and a limit of 3,
                // FCount becomes 4 and i takes 4 and 3, which leaves indexes 0 to 2. A limit of 0
                // removes every non-admin account.
                if (FCount > UserCount) {
                    FCount = FCount - 1;
                    for (int i = FCount; i >= UserCount; i--) {
                        long id = entityList[i].FIDUser;
                        // The user row is removed together with its account link. All deletions
                        // are staged and committed by the single SaveChanges after the loop.
                        userEntity = entities.TUser.Where(c => c.FIDUser == id).FirstOrDefault();
                        if (userEntity != null) {
                            entities.DeleteObject(userEntity);
                        }
                        entities.DeleteObject(entityList[i]);
                    }
                    entities.SaveChanges();
                }
            }
            // Group join: each TUserAccount of the set, admins included, yields one User. Its
            // fields are taken from the first TUser with the same FIDUser.
            var query = from ua in entities.TUserAccount
                        join u in entities.TUser on ua.FIDUser equals u.FIDUser into g
                        where ua.FIDAB == IDAB
                        select new User {
                            NO = g.FirstOrDefault().FNO,
                            FristName = g.FirstOrDefault().FFristName,
                            LastName = g.FirstOrDefault().FLastName,
                            Remark = g.FirstOrDefault().FRemark,
                            Password = g.FirstOrDefault().FPassword,
                            Desc = g.FirstOrDefault().FDesc,
                            IDUser = g.FirstOrDefault().FIDUser,
                            Email = g.FirstOrDefault().FEmail,
                            IsAdmin = ua.FIsAdmin
                        };
            // Ascending IsAdmin puts non-admin accounts ahead of admins.
            var q1 = query.OrderBy(c => c.IsAdmin).ToList();
            return q1;
        }

        
        /// <summary>
        /// 取用户
        /// </summary>
        /// <param name="IDAB">账套ID</param>
        /// <param name="IDUser">用户ID</param>
        /// <returns>用户对象</returns>
        public User GetUser(long IDAB, long IDUser) {
            User entity = new User ();
            // The user is found by IDUser alone. Only IsAdmin depends on IDAB, and it keeps its
            // default when the user has no link in that account set.
            var query = from c in entities.TUser where c.FIDUser == IDUser 
                    select new User {
                        NO=c.FNO,
                        FristName = c.FFristName,
                        LastName = c.FLastName,
                        Remark = c.FRemark,
                        Password = c.FPassword,
                        Desc = c.FDesc,
                        IDUser=c.FIDUser,
                        Gender =c.FGender,
                        Email = c.FEmail,
                        City = c.FCity,
                        Birthday = c.FBirthday,                        
                        Country = c.FCountry,
                        Tel = c.FTel,
                        Mobile = c.FMobile
                    };
            
            User s= query.FirstOrDefault();
            entity = s;
            
            var query2 = from c in entities.TUserAccount where c.FIDAB == IDAB && c.FIDUser == IDUser select c;
            TUserAccount entity2 = query2.FirstOrDefault();
            if (entity2 != null) {
                entity.IsAdmin = entity2.FIsAdmin;
            }
            return entity;
        }
        
        /// <summary>
        /// 保存用户
        /// </summary>
        /// <param name="user">用户对象</param>
        public void SaveUser(User user) {

            // Replaces the shared context field, so this call and every later call on this
            // instance work with the new context.
            entities = new Zero.DatabaseProvider.Entities();

            var roleCount = entities.TUser.FirstOrDefault(c => c.FIDUser == user.IDUser); 
            TUser entity = null;
            bool FIsExist = false;
            // Only a positive IDUser is looked up; zero or less always creates a new user.
            if (user.IDUser > 0) {
                entity = entities.TUser.First(c => c.FIDUser == user.IDUser);
            }
            if (entity == null) {
                entity = new TUser();
            }
            else {
                FIsExist = true;
            }
            entity.FPassword = user.Password;
            entity.FFristName =user.FristName;
            entity.FLastName = user.LastName;
            entity.FEmail= user.Email;
            entity.FGender = user.Gender ;
            entity.FDesc= user.Desc;
            entity.FRemark = user.Remark;
            entity.FCountry = user.Country;
            entity.FCity= user.City;
            entity.FTel = user.Tel;
            entity.FMobile = user.Mobile;
            entity.FBirthday = user.Birthday;
            entity.FNO = user.NO;
            if (!FIsExist) {
                entities.AddToTUser(entity);
                // This code never sets FIDUser on the new row, so it is committed first. Only then
                // is entity.FIDUser read as the key for the account link.
                entities.SaveChanges();
                // The link, and with it IDAB and IsAdmin, is written only on insert. Updating an
                // existing user leaves its account links unchanged.
                entities.AddToTUserAccount(new TUserAccount() {FIDAB=user.IDAB,FIDUser=entity.FIDUser,FIsAdmin=user.IsAdmin });
                entities.SaveChanges();
            }
            else {
                entities.SaveChanges();
            }

            if (!FIsExist) {
                //新用户，默认不设权限，屏蔽常用模块
                SaveAccessRight("So","Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("SalesGen", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("SalesCus", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("Receipt", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("Po", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("PurGen", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("PurSup", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("Payment", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("ExpGen", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("Expense", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("ExpensePay", "Delete", entity.FIDUser, user.IDAB);
                SaveAccessRight("Accountting", "Delete", entity.FIDUser, user.IDAB);                
                SaveAccessRight("QTVoucher", "Delete", entity.FIDUser, user.IDAB);                
            }
        }
        
        /// <summary>
        /// 保存对象访问权限
        /// </summary>
        /// <param name="ObjectNO">对象任务码</param>
        /// <param name="Operate">操作</param>
        /// <param name="IDUser">用户ID</param>
        /// <param name="IDAB">账套ID</param>
        private void SaveAccessRight(string ObjectNO,string Operate, long IDUser, long IDAB) {
            long FIDUser = IDUser;
            // Builds the access-right record from the arguments; IsAccessRight is always 1 here.
            AccessRight access = new AccessRight ();
            access.IDAB = IDAB;
            access.IDUser = FIDUser;
            access.ObjectNO = ObjectNO;
            access.Operate = Operate;
            access.IsAccessRight = 1;
            // A new AccessRightRepository is created for every right saved.
            AccessRightRepository rep = new AccessRightRepository ();
            rep.Save(access);
        }

        /// <summary>
        /// 检查用户编号是否存在
        /// </summary>
        /// <param name="no">用户编号</param>
        /// <returns></returns>
        public bool IsExist(string no) {
            bool returnValue = false;
            // The number is matched across all users, not only those of one account set.
            TUser entity =  entities.TUser.FirstOrDefault(c => c.FNO == no ); 
            if (entity != null) {
                returnValue = true;
            }
            return returnValue;
        }
        
        /// <summary>
        /// 检查邮箱是否存在
        /// </summary>
        /// <param name="email">邮箱</param>
        /// <returns></returns>
        public bool IsExistEmail (string email) {
            bool returnValue = false;
            // Like IsExist, the match is not limited to one account set.
            TUser entity =  entities.TUser.FirstOrDefault(c => c.FEmail == email );
            if (entity != null) {
                returnValue = true;
            }
            return returnValue;
        }
        
        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="IDUser">用户ID</param>
        public void DeleteUser(long IDUser) {
            // The SaveChanges calls inside the scope take effect only if Complete is reached. An
            // exception before that undoes the link and user deletions together.
            using (var scope = new TransactionScope()) {
                var entities1 = from c in entities.TUserAccount where c.FIDUser == IDUser select c;
                // Links are removed before the user row they refer to, and each removal is saved
                // as it goes.
                foreach (TUserAccount q in entities1) {
                    entities.DeleteObject(q);
                    entities.SaveChanges();
                }
                TUser q2 = entities.TUser.FirstOrDefault(c => c.FIDUser == IDUser);
                if (q2 != null) {
                    entities.DeleteObject(q2);
                    entities.SaveChanges();
                }
                scope.Complete();
            }
        }

		/// <summary>
		/// One context per repository instance, shared by every method. SaveUser swaps in a new
		/// one.
		/// </summary>
		private Entities entities = new Entities();

    }
}
