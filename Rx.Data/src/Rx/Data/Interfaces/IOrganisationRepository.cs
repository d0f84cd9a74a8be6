/*
 * Contract for corporate sign-up, listing grouped products, reading organisation details,
 * assigning products to companies in bulk and reading users within a company.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IOrganisationRepository
    {
        SignUpResponse CorporateSignUp(SignUpRequest req);

        List<ProductEntity.GroupProductResponse> GetProductList();

        List<OrganisationEntity> GetOrganisationDetails();

        StatusEntity AddProducts(List<CompanyProducts> CompanyProducts);

        List<UserEntity> GetAllUsersByCompany(Guid companyId);

        /// <summary>
        /// Takes the company ID as well as the user ID, unlike a plain user lookup.
        /// </summary>
        UserEntity GetUserById(Guid userId, Guid CompanyId);
    }
}
