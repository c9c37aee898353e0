/*
 * Maps TCategory rows, scoped by IDAB, into Category models and back: lookups filter by IDAB plus
 * name, or list all rows, and Save updates a matching row or inserts a new one.
 */
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.DatabaseProvider
{
    public class CategoryRepository : ICategoryRepository
    {
        /// <summary>
        /// One context is shared by all methods, so Save updates the same entity its own query
        /// loaded.
        /// </summary>
        Entities entities = new Entities();
        public Category GetCategory(long IDAB, string category)
        {
            // Returns null when no row matches both IDAB and name.
            var cat = (from a in entities.TCategory
             where a.FIDAB == IDAB && a.FName == category
             select new Category
             {
                 IDAB=a.FIDAB,
                 Name=a.FName,
                 IDCategory=a.FIDCategory,
             }).FirstOrDefault();

            return cat;
        }

        /// <summary>
        /// The query is deferred and runs only when the caller enumerates it.
        /// </summary>
        public IQueryable<Category> GetList(long IDAB)
        {
            return (from a in entities.TCategory
                    where a.FIDAB == IDAB
                    select new Category 
                    {
                        IDAB=a.FIDAB,
                        Name=a.FName,
                        IDCategory=a.FIDCategory,
                    });
        }

        public void Save(Category category)
        {
            TCategory entity = null;
            // An id of zero or less skips the lookup and always inserts.
            if (category.IDCategory > 0)
            {
                entity = (from a in entities.TCategory
                          where a.FIDAB == category.IDAB && a.FIDCategory == category.IDCategory
                          select a).FirstOrDefault();
            }
            // A positive id with no row under this IDAB also falls through to insert, and
            // IDCategory is not copied to the new row.
            if (entity != null)
            {
                entity.FName = category.Name;
                entities.SaveChanges();
            }
            else
            {
                entity = new TCategory();
                entity.FIDAB = category.IDAB;
                entity.FName = category.Name;
                entities.AddToTCategory(entity);
                entities.SaveChanges();
            }
        }
    }
}
