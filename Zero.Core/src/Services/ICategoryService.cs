/*
 * Category service contract matching the repository's lookup and save, but lists come back as
 * IList rather than IQueryable.
 */
using System.Collections.Generic;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface ICategoryService
    {
        Category GetCategory(long IDAB,string category);

        IList<Category> GetList(long IDAB);

        void Save(Category category);
    }
}
