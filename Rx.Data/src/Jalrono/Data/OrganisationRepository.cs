/*
 * Handles company-side data access: corporate signup, the product catalogue shown to companies,
 * the organisation list, linking chosen products to a company, and user lookups scoped to a
 * company. Every method binds its inputs into Dapper parameters, runs a stored procedure on the
 * connection inherited from the base repository and maps the rows. The catalogue method is the
 * only one that reshapes data, turning a flat row set of category, product and subproduct columns
 * into a nested tree in memory. Database exceptions are caught and rethrown, so callers still
 * receive every failure.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Jalrono.Data.Interfaces;
using Jalrono.Entities;
using Jalrono.Entities.ProductEntity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Jalrono.Data
{
    public class OrganisationRepository:BaseRepository,IOrganisationRepository
    {
        public OrganisationRepository(IConfiguration configuration):base(configuration)
        {

        }
        #region Corporate SIGNUP
        /// <summary>
        /// Sends personal, company and address fields in a single procedure call. Null is returned
        /// when the procedure yields no row.
        /// </summary>
        public SignUpResponse CorporateSignUp(SignUpRequest req)
        {
            SignUpResponse signUpResponse = new SignUpResponse();
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@FIRSTNAME", req.FirstName);
                parameters.Add("@LASTNAME", req.LastName);
                parameters.Add("@EMAILID", req.EmailID);
                parameters.Add("@PASSWORD", req.Password);
                parameters.Add("@MOBILENUMBER", req.MobileNumber);
                parameters.Add("@OfficePhone", req.OfficePhone);
                parameters.Add("@CompanyName", req.CompanyName);
                parameters.Add("@Industry", req.Industry);
                parameters.Add("@NumberOfEemployees", req.NoOfEmployees);
                parameters.Add("@Description", req.Description);
                parameters.Add("@Street1", req.Street1);
                parameters.Add("@Street2", req.Street2);
                parameters.Add("@City", req.City);
                parameters.Add("@State", req.State);
                parameters.Add("@Zip", req.Zip);
                signUpResponse = con.Query<SignUpResponse>("[dbo].[SIGNUP]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            return signUpResponse;

        }
        #endregion
        #region ProductList
        public List<GroupProductResponse> GetProductList()
        {
            try
            {
                List<GroupProductResponse> cats = new List<GroupProductResponse>();
                List<GroupProductResponse> list = new List<GroupProductResponse>();
                // Each row is one category-product-subproduct combination, so categories and
                // products repeat across rows and are de-duplicated below.
                cats = con.Query<GroupProductResponse>("[Product].[GetCorporateProducts]", commandType: CommandType.StoredProcedure).ToList();
                // One group is built per distinct CategoryId, in order of first appearance. For
                // example, rows (C1,P1,S1), (C1,P1,S2) and (C1,P2,no subproduct) yield one C1
                // group holding P1 with S1 and S2, and P2 with an empty list.
                foreach (Guid item in cats.Select(c1 => c1.CategoryId).ToList().Distinct())
                {

                    GroupProductResponse o = new GroupProductResponse();
                    o.Productlist = new List<product>();
                    o.Productlist.Clear();
                    o.CategoryId = item;
                    // Distinct works here because anonymous types compare by value over all seven
                    // fields, so a product repeated across subproduct rows collapses to one entry.
                    // A product whose name or logo fields differ between rows would appear twice.
                    // The category name ends up as the value from the last matching row.
                    foreach (var v in (from x in cats
                                       where x.CategoryId == item
                                       select new { x.productId, x.ProductName, x.Categoryname, x.ProductLogoName_Big, x.ProductLogoName_Small, x.ProductLogoPath_Big, x.ProductLogoPath_Small }).ToList().Distinct().ToList())
                    {
                        o.Categoryname = v.Categoryname;

                        o.Productlist.Add(new product
                        {
                            productId = v.productId,
                            ProductName = v.ProductName,
                            ProductLogoName_Big = v.ProductLogoName_Big,
                            ProductLogoName_Small = v.ProductLogoName_Small,
                            ProductLogoPath_Big = v.ProductLogoPath_Big,
                            ProductLogoPath_Small = v.ProductLogoPath_Small
                        });
                    }
                    foreach (product item2 in o.Productlist)
                    {
                        item2.SubProductlist = new List<Subproduct>();
                        // Subproducts are matched on productId alone across all rows, not only
                        // rows of the current category. Rows with a null SubProduct, as for
                        // products that have none, are skipped so the list stays empty instead of
                        // holding a blank entry.
                        foreach (var x in (from x in cats
                                           where x.productId == item2.productId
                                           select new { x.SubProductId, x.SubProduct }).ToList().Distinct().ToList())
                        {
                            if (x.SubProduct != null)
                            {
                                item2.SubProductlist.Add(new Subproduct
                                {
                                    SubProductId = x.SubProductId,
                                    SubProduct = x.SubProduct
                                });
                            }
                        }

                    }
                    list.Add(o);
                }
                return list;
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        #endregion
        #region GetOrganisation
        /// <summary>
        /// Returns every row the procedure yields, with no parameters and no post-processing.
        /// </summary>
        public List<OrganisationEntity> GetOrganisationDetails()
        {
            try
            {
                List<OrganisationEntity> entities = new List<OrganisationEntity>();

                entities = con.Query<OrganisationEntity>("[Organisation].[GetOrganisation]", commandType: CommandType.StoredProcedure).ToList();
                return entities;

            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        #endregion
        #region AddCompanyProduct
        /// <summary>
        /// Calls the procedure once per item, reusing one parameter set whose named values Dapper
        /// overwrites on each pass. Only the status of the last call is returned. An empty list
        /// makes no call and returns the initial false status with an empty message, and a failure
        /// part way through leaves earlier items already sent.
        /// </summary>
        public StatusEntity AddProducts(List<CompanyProducts> CompanyProducts)
        {
            var res = new StatusEntity(false, "");
            try
            {

                var parameters = new DynamicParameters();
                foreach (var item in CompanyProducts)
                {
                    parameters.Add("@ProductCategoryId", item.CategoryId);
                    parameters.Add("@SubProductId", item.SubProductId);
                    parameters.Add("@ProductId", item.ProductId);
                    parameters.Add("@CompanyId", item.CompanyId);
                    res = con.Query<StatusEntity>("[Organisation].[AddProduct]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }
        #endregion
        /// <summary>
        /// Returns every user the procedure lists for the company, or an empty list when there are
        /// none.
        /// </summary>
        public List<UserEntity> GetAllUsersByCompany(Guid companyId)
        {
            List<UserEntity> lstUsers = new List<UserEntity>();
            var parameters = new DynamicParameters();
            try
            {
                parameters.Add("@CompanyId", companyId);
                lstUsers = con.Query<UserEntity>("[Users].[GetUsersByCompany]", parameters, commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            return lstUsers;
        }

        /// <summary>
        /// Calls the same procedure as the company user list but also passes the user ID, and keeps
        /// only the first row; null is returned when nothing matches.
        /// </summary>
        public UserEntity GetUserById(Guid userId, Guid CompanyId)
        {
            UserEntity usersResponse = new UserEntity();
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@userId", userId);
                parameters.Add("@CompanyId", CompanyId);
                usersResponse = con.Query<UserEntity>("[Users].[GetUsersByCompany]", parameters, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            return usersResponse;

        }
    }
}
