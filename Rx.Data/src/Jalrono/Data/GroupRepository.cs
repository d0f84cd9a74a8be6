/*
 * Manages company employee groups through stored procedures, most of them in the Organisation
 * schema. AddGroup and EditGroup first create or update the group. Only when that reports success
 * and user IDs were supplied do they pass the returned group ID to MapEmployeeToGroup, which calls
 * the mapping procedure once per user and stops at the first failure. The remaining methods are
 * single-query reads and status toggles on the inherited con connection. Exceptions are rethrown
 * to the caller.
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
    public class GroupRepository : BaseRepository, IGroupRepository
    {

        public GroupRepository(IConfiguration configuration) : base(configuration)
        { }

        /// <summary>
        /// Without users, the procedure's own row is returned, GroupID included. When mapping runs,
        /// its StatusEntity replaces that row, so the returned object carries only Message and
        /// Success and the new GroupID is not passed back. Mapping runs in "Add" mode with
        /// firstTime starting at 0.
        /// </summary>
        public GroupEntityResponse AddGroup(AddEmployeeGroupRequest requestList)
        {

            GroupEntityResponse response = new GroupEntityResponse();
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@groupName", requestList.GroupName);
                paraList.Add("@CompanyId", requestList.CompanyID);
                paraList.Add("@Description", requestList.Description);

                response = con.Query<GroupEntityResponse>("[Organisation].[AddGroup]", paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();

                if (response.Success && requestList.UserID.Count > 0)
                {
                    // A group whose insert succeeded is left in place even if a mapping fails. The
                    // caller then sees only the mapping's failure message.
                    var result = MapEmployeeToGroup(requestList.UserID, response.GroupID, "Add", 0);
                    response = new GroupEntityResponse { Message = result.Message, Success = result.Success };

                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Calls the mapping procedure once per user in list order and returns the status of the
        /// last call made. firstTime starts at the caller's value and rises by one after each
        /// success: Add with three users sends 0, 1, 2, and Edit sends 1, 2, 3, so only the first
        /// user of an Add is sent 0. With an empty list no call is made, and the initial status of
        /// false with an empty message is returned.
        /// </summary>
        private StatusEntity MapEmployeeToGroup(List<Guid> userId, Guid GroupId, string AddorEdit, int firstTime = 0)
        {
            StatusEntity response = new StatusEntity(false, "");

            try
            {
                // One parameter set serves every iteration. Dapper's Add with an existing name
                // replaces the stored value, so each call sees only the current user and counter.
                var paraList = new DynamicParameters();
                foreach (Guid user in userId)
                {
                    paraList.Add("@UserID", user);
                    paraList.Add("@GroupId", GroupId);
                    paraList.Add("@AddorEdit", AddorEdit);
                    paraList.Add("@firstTime", firstTime);
                    response = con.Query<StatusEntity>("[Organisation].[MapEmployeeToGroup]",
                                             paraList,
                                             commandType: CommandType.StoredProcedure).FirstOrDefault();
                    // A failed status ends the loop, so later users are never sent and the
                    // mappings already made are not undone here. That failure's message becomes
                    // the result.
                    if (!response.Success)
                        break;
                    firstTime++;
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Follows the same flow as AddGroup, with three differences: the request's GroupId is sent
        /// to the update procedure, a null user list skips mapping instead of being read, and
        /// mapping runs in "Edit" mode with firstTime starting at 1. Mapping uses the GroupID the
        /// procedure returns, not the request's GroupId.
        /// </summary>
        public GroupEntityResponse EditGroup(EditEmployeeGroupRequest editEmployeeGroupRequest)
        {

            GroupEntityResponse response = new GroupEntityResponse();
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@groupName", editEmployeeGroupRequest.GroupName);
                paraList.Add("@CompanyId", editEmployeeGroupRequest.CompanyID);
                paraList.Add("@Description", editEmployeeGroupRequest.Description);
                paraList.Add("@GroupId", editEmployeeGroupRequest.GroupId);

                response = con.Query<GroupEntityResponse>("[Organisation].[EditGroup]", paraList,
                                   commandType: CommandType.StoredProcedure).FirstOrDefault();

                if (response.Success && editEmployeeGroupRequest.UserID != null &&
                                editEmployeeGroupRequest.UserID.Count > 0)
                {
                    var result = MapEmployeeToGroup(editEmployeeGroupRequest.UserID, response.GroupID, "Edit", 1);
                    response = new GroupEntityResponse { Message = result.Message, Success = result.Success };

                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// alphabet is sent as given, so a null reaches the procedure as a database null. An empty
        /// list is returned when no groups match.
        /// </summary>
        public List<GroupEntity> GetGroups(Guid companyId, string alphabet)
        {
            List<GroupEntity> response = new List<GroupEntity>();
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@companyId", companyId);
                paraList.Add("@alphabet", alphabet);
                response = con.Query<GroupEntity>("[Organisation].[GetGroups]",
                                                        paraList, commandType: CommandType.StoredProcedure).ToList();

            }
            catch (Exception ex)
            {

                throw ex;
            }

            return response;
        }

        public StatusEntity ActivateOrDeActivateGroup(bool changeStatus, Guid groupId)
        {
            // The initial failure status is always overwritten by the FirstOrDefault result. The
            // caller therefore gets null, not that default, when the procedure returns no row.
            StatusEntity response = new StatusEntity(false, "");
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@changeStatus", changeStatus);
                paraList.Add("@groupId", groupId);
                response = con.Query<StatusEntity>("[Organisation].[ActivateOrDeActivateGroup]",
                                                        paraList, commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Changes one user's active flag within one group, whereas ActivateOrDeActivateGroup acts
        /// on the group itself.
        /// </summary>
        public StatusEntity ActivateOrDeActivateGroupUser(Guid groupId, bool isActive, Guid userId)
        {
            // As in ActivateOrDeActivateGroup, this default is replaced by the query result and
            // survives only if it is never reached.
            StatusEntity response = new StatusEntity(false, "");
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@groupId", groupId);
                paraList.Add("@isActive", isActive);
                paraList.Add("@userId", userId);
                response = con.Query<StatusEntity>("[Organisation].[ActivateOrDeActivateGroupUser]", paraList,
                                                                commandType: CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }

        /// <summary>
        /// The three filter fields are copied from the request unchanged. How AllOrActiveUser
        /// narrows the list is decided inside the procedure.
        /// </summary>
        public List<GroupUserResponse> GetAllUserByGroup(GroupUserRequest groupUserRequest)
        {
            List<GroupUserResponse> response = new List<GroupUserResponse>();
            try
            {
                var paraList = new DynamicParameters();
                paraList.Add("@groupId", groupUserRequest.groupId);
                paraList.Add("@Alphabet", groupUserRequest.alphabet);
                paraList.Add("@AllOrActiveUser", groupUserRequest.AllOrActiveUser);
                response = con.Query<GroupUserResponse>("Organisation.GetAllUserByGroup",
                                                        paraList, commandType: CommandType.StoredProcedure).ToList();

            }
            catch (Exception ex)
            {

                throw ex;
            }

            return response;
        }

        /// <summary>
        /// Reads from the Users schema rather than Organisation, listing a company's users by
        /// CompanyID alone with no letter filter. The result is an empty list when none match.
        /// </summary>
        public List<UserResponse> GetAllUsersByCompanyDropDown(Guid CompanyID)
        {
            List<UserResponse> response = new List<UserResponse>();
            try
            {
                var paraList = new DynamicParameters();

                paraList.Add("@CompanyID", CompanyID);

                response = con.Query<UserResponse>("[Users].[GetAllUsersByCompanyDropDown]", paraList,
                                   commandType: CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return response;
        }
    }
}
