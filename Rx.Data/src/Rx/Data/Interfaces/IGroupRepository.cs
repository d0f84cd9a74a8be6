/*
 * Declares company employee group data access: create, edit and list groups, switch groups or
 * members active, and list users.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IGroupRepository
    {
        GroupEntityResponse AddGroup(AddEmployeeGroupRequest req);
        List<GroupEntity> GetGroups(Guid companyId, string alphabet);
        /// <summary>
        /// Here the bool comes before the group Guid, while the member variant below takes the Guid
        /// first, so positional arguments differ between the two.
        /// </summary>
        StatusEntity ActivateOrDeActivateGroup(bool changeStatus, Guid groupId);
        StatusEntity ActivateOrDeActivateGroupUser(Guid groupId, bool isActive, Guid userId);
        GroupEntityResponse EditGroup(EditEmployeeGroupRequest editEmployeeGroupRequest);
        List<GroupUserResponse> GetAllUserByGroup(GroupUserRequest groupUserRequest);

        List<UserResponse> GetAllUsersByCompanyDropDown(Guid CompanyID);
    }
}
