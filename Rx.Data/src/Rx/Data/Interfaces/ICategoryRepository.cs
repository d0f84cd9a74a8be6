/*
 * Contract for reading categories as a list, all at once or by ID, with one call that both adds
 * and updates a category.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface ICategoryRepository
    {
        /// <summary>
        /// Action is optional and defaults to null, so callers may omit it.
        /// </summary>
        List<CategoryResponse> GetCategorys(string Action = null);
        List<CategoryResponse> GetCategorysByAll();
        CategoryResponse GetCategoryByCategoryID(Guid CategoryID);
        CategoryResponse AddandUpdateCategory(CategoryRequest req);
    }
}
