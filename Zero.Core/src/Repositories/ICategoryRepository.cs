/*
 * Declares lookup of a category by its string within an IDAB, listing an IDAB's categories, and
 * saving one.
 */
using System.Linq;
using Zero.Core.Model;
using System.Transactions;

namespace Zero.Core.Repositories
{
    public interface ICategoryRepository
    {
        Category GetCategory(long IDAB,string category);

        IQueryable<Category> GetList(long IDAB);

        void Save(Category category);
    }
}
