using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;

using Model = Zero.Core.Model;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;

namespace Zero.DatabaseProvider
{
    public class AccountBookRepository : Zero.Core.Repositories.IAccountBookRepository
    {
        /// <summary>
        /// One context per repository instance, shared by every method here, so rows loaded by one
        /// call are tracked and written by the SaveChanges in Save.
        /// </summary>
        private Entities entities = new Entities();

        /// <summary>
        /// Projects the row whose FIDAB matches into the model inside the query, so only mapped
        /// columns are read; returns null when no row matches and the first row when several do.
        /// </summary>
        public Zero.Core.Model.AccountBook GetAccountBookByIDAB(long IDAB)
        {
            return (from m in entities.TAccountBook
                    where m.FIDAB == IDAB
                    select new Zero.Core.Model.AccountBook()
                    {
                        IDAB = m.FIDAB,
                        NO = m.FNO,
                        Name = m.FName,
                        JoinDate = m.FJoinDate,
                        Type = m.FType,
                        Contact = m.FContact,
                        ContactNO = m.FContactNO,
                        Tel = m.FTel,
                        Mobile = m.FMobile,
                        Email = m.FEmail,
                        Country = m.FCountry,
                        IsValid = m.FIsValid,
                        ValidCode = m.FValidCode,

                        Address = m.FAddress, //详细地址
                        Fax = m.FFax,
                        WebSite = m.FWebSite,
                        Logo = m.FLogo,
                        Industry = m.FIndustry,//行业
                        Cpafirm = m.FCpafirm, //会计师事务所
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Loads the tracked row with the same IDAB and overwrites only the nine fields below; all
        /// other columns, such as Tel, Mobile, Country and Cpafirm, keep their stored values.
        /// </summary>
        public void Save(Zero.Core.Model.AccountBook accountBook)
        {
            var m = entities.TAccountBook.Where(c => c.FIDAB == accountBook.IDAB).FirstOrDefault();
            m.FName = accountBook.Name;
            m.FAddress = accountBook.Address;
            m.FContact = accountBook.Contact;
            m.FContactNO = accountBook.ContactNO;
            m.FFax = accountBook.Fax;
            m.FEmail = accountBook.Email;
            m.FWebSite = accountBook.WebSite;
            m.FLogo = accountBook.Logo;               
            m.FIndustry=accountBook.Industry; 
            // Writes the changes tracked by the shared context, including any other pending edits
            // it holds.
            entities.SaveChanges();

        }

        /// <summary>
        /// Lists every account book with the last name of its admin user, using two left joins:
        /// account book to its admin user account, then that account to its user.
        /// </summary>
        public IQueryable<Zero.Core.Model.AccountBook> GetCompanies()
        {
            var accountbook = entities.TAccountBook;
            // Only admin accounts (FIsAdmin equal to 1) take part in the join, so AdminName comes
            // from an admin and never from an ordinary member.
            var useraccount =
            entities.TUserAccount.Where(c=>c.FIsAdmin==1);
            // Group join plus FirstOrDefault acts as a left outer join: a book with no admin
            // account still appears, paired with null, and a book with several admins takes only
            // the first.
            var v = from a in accountbook
                    join b in useraccount on a.FIDAB equals b.FIDAB into bGroup
                    select new { accountbook = a, useraccount = bGroup.FirstOrDefault() };
            var user = entities.TUser;
            var k = from a in v
                    join b in user on a.useraccount.FIDUser equals b.FIDUser into bGroup
                    select new { accountbook = a.accountbook, user = bGroup.FirstOrDefault() };

            IList<Zero.Core.Model.AccountBook> accountbookList = new List<Zero.Core.Model.AccountBook>();

            // Enumerating here runs the query against the database; the rows are copied into a
            // list, so the IQueryable returned below filters in memory, not in SQL.
            foreach (var m in k)
            {
                Zero.Core.Model.AccountBook accountbookModel = new Zero.Core.Model.AccountBook();
                accountbookModel.Name = m.accountbook.FName;
                // Null when the book has no admin account or that account has no user row;
                // AdminName is then left unset.
                if (m.user != null)
                {
                    accountbookModel.AdminName = m.user.FLastName;
                }
                accountbookModel.Contact = m.accountbook.FContact;
                accountbookModel.Email = m.accountbook.FEmail;
                accountbookModel.Country = m.accountbook.FCountry;
                accountbookModel.ContactNO = m.accountbook.FContactNO;
                accountbookModel.IDAB = m.accountbook.FIDAB;
                accountbookList.Add(accountbookModel);
            }

            return accountbookList.AsQueryable<Zero.Core.Model.AccountBook>();


        }

        /// <summary>
        /// Returns an unexecuted query: it runs through the shared context only when the caller
        /// enumerates it, and it yields every city row whose country equals the argument exactly.
        /// </summary>
        public IQueryable<Zero.Core.Model.Province> GetCities(string country)
        {
            return from c in entities.TCity
                   where c.FCountry == country
                   select new Zero.Core.Model.Province()
                   {
                       City = c.FCity,
                       Tax = c.FTax,
                       Country = c.FCountry
                   };
        }
    }
}
