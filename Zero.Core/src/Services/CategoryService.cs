using System.Collections.Generic;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public class CategoryService : ICategoryService
    {
        private readonly ICategoryRepository repository;

        public CategoryService(ICategoryRepository repository)
        {
            this.repository = repository;
        }

        public Category GetCategory(long IDAB, string category)
        {
            return repository.GetCategory(IDAB, category);
        }

        public IList<Category> GetList(long IDAB)
        {
            return repository.GetList(IDAB).ToList();
        }

        public void Save(Category category)
        {
            repository.Save(category);
        }
    }
}
