/*
 * Reads and writes product categories by calling stored procedures in the Product schema through
 * the inherited connection. Listing methods materialize every row into a list, single-row methods
 * take the first row or null, and the add-or-update call sends the whole request and returns the
 * row the procedure hands back. The methods share only the connection and can be called in any
 * order.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Jalrono.Data.Interfaces;
using Jalrono.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Jalrono.Data
{
    public class CategoryRepository : BaseRepository, ICategoryRepository
    {
        public CategoryRepository(IConfiguration configuration) : base(configuration)
        {
        }

        /// <summary>
        /// The Action value is passed straight through to the procedure. When it is omitted, Dapper
        /// sends it as a database null, and an empty result gives an empty list rather than null.
        /// </summary>
        public List<CategoryResponse> GetCategorys(string Action = null)
        {
            List<CategoryResponse> CategoryResponses = new List<CategoryResponse>();

            var parameters = new DynamicParameters();
            parameters.Add("@Action", Action);
            CategoryResponses = con.Query<CategoryResponse>("[Product].[GetCategorys]", parameters, commandType: CommandType.StoredProcedure).ToList();

            return CategoryResponses;

        }

        /// <summary>
        /// Calls the procedure with no parameters at all, so every choice about which rows come
        /// back is left to it.
        /// </summary>
        public List<CategoryResponse> GetCategorysByAll()
        {
            List<CategoryResponse> CategoryResponses = new List<CategoryResponse>();

            CategoryResponses = con.Query<CategoryResponse>("[Product].[GetCategorysByAll]", null, commandType: CommandType.StoredProcedure).ToList();

            return CategoryResponses;

        }

        /// <summary>
        /// Returns null when no category matches the ID; any database error is rethrown to the
        /// caller.
        /// </summary>
        public CategoryResponse GetCategoryByCategoryID(Guid CategoryID)
        {
            CategoryResponse CategoryResponse = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@CategoryID", CategoryID);
                CategoryResponse = con.Query<CategoryResponse>("[Product].[GetCategoryByCategoryID]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();

            }
            catch (Exception ex)
            {
                throw ex;

            }
            return CategoryResponse;

        }

        /// <summary>
        /// One procedure covers both inserting and updating, and it decides which from the
        /// parameters it gets, including the category ID and the acting UserID. The first returned
        /// row is mapped back, or null if none is returned.
        /// </summary>
        public CategoryResponse AddandUpdateCategory(CategoryRequest req)
        {
            CategoryResponse response = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@CategoryID", req.CategoryID);
                parameters.Add("@CategoryName", req.CategoryName);
                parameters.Add("@IconURL", req.IconURL);
                parameters.Add("@IconName", req.IconName);
                parameters.Add("@IsActive", req.IsActive);
                parameters.Add("@UserID", req.UserID);
                response = con.Query<CategoryResponse>("[Product].[AddAndUpdateCategory]", parameters
                        , commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return response;
        }
    }
}
