/*
 * Implements the user contract with Dapper, running one stored procedure per operation over the
 * connection inherited from the base class. Each method copies request fields into
 * DynamicParameters, runs the procedure buffered with no transaction or timeout override, and maps
 * either the first row or all rows onto an entity. Every exception is caught and thrown again, so
 * callers see database errors directly. No method depends on another here, so they may be called
 * in any order.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data;
using Microsoft.Extensions.Configuration;
using Rx.Data.Interfaces;

namespace Rx.Data
{
    public class UserRepository : BaseRepository, IUserRepository
    {
        /// <summary>
        /// Configuration goes straight to the base class, which supplies the connection every query
        /// below uses.
        /// </summary>
        public UserRepository(IConfiguration configuration) : base(configuration) { }

        /// <summary>
        /// Creates one account from name, email, password and mobile number through
        /// [Users].[AddUser], returning the first row as AddUserResponse, or null when the
        /// procedure returns no row.
        /// </summary>
        public AddUserResponse AddUser(AddUserRequest req)
        {
            AddUserResponse user = null;
            try
            {

                // With the stored-procedure command type the values are bound by name, so each key
                // must match a parameter of the procedure.
                var parameters = new DynamicParameters();
                parameters.Add("@FirstName", req.FirstName);
                parameters.Add("@LastName", req.LastName);
                parameters.Add("@EmailID", req.EmailID);
                parameters.Add("@Password", req.Password);
                parameters.Add("@MobileNumber", req.MobileNumber);

                // The positional arguments are no transaction, buffered results, default timeout
                // and stored-procedure command type; every method below repeats this pattern.
                user = con.Query<AddUserResponse>("[Users].[AddUser]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return user;
        }

        /// <summary>
        /// Adds corporate users one at a time through [Organisation].[AddCorporateUser], sending
        /// CompanyId and no password, unlike the single-user overload. Each item is its own call
        /// with no shared transaction, so if the third item throws, nothing here undoes the first
        /// two and the partly built response list is lost with the exception.
        /// </summary>
        public List<AddUserResponse> AddUser(List<AddUserRequest> req)
        {
            List<AddUserResponse> response = new List<AddUserResponse>();
            try
            {
                AddUserResponse user = null;
                // An empty list makes no calls and returns an empty list, while a null list throws
                // as soon as it is enumerated.
                foreach (var item in req)
                {
                    var parameters = new DynamicParameters();
                    parameters.Add("@FirstName", item.FirstName);
                    parameters.Add("@LastName", item.LastName);
                    parameters.Add("@EmailID", item.EmailID);
                    parameters.Add("@MobileNumber", item.MobileNumber);
                    parameters.Add("@CompanyId", item.CompanyId);

                    user = con.Query<AddUserResponse>("[Organisation].[AddCorporateUser]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                    // Items whose call returns no row are skipped, so the result can be shorter
                    // than the input and positions need not line up: three requests where the
                    // second returns nothing give a two-element list.
                    if (user != null)
                    {
                        response.Add(user);
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return response;
        }

        /// <summary>
        /// Sends the user ID with both old and new password and returns the first status row; no
        /// comparison of the passwords is made here, so any such check happens in
        /// [Users].[ChangePassword].
        /// </summary>
        public StatusEntity ChangePassword(ChangePasswordRequest changePassword)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@UserID", changePassword.UserID);
                parameters.Add("@OldPassword", changePassword.OldPassword);
                parameters.Add("@NewPassword", changePassword.NewPassword);

                status = con.Query<StatusEntity>("[Users].[ChangePassword]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return status;
        }
        /// <summary>
        /// Unlike ChangePassword, sends no old password, only the new one and the user ID.
        /// </summary>
        public StatusEntity SetPassword(ChangePasswordRequest ChangePasswordRequest)
        {
            // This default is overwritten by the query result, so a call that returns no row
            // yields null rather than a false status.
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@NewPassword", ChangePasswordRequest.NewPassword);
                parameters.Add("@UserID", ChangePasswordRequest.UserID);
                status = con.Query<StatusEntity>("[Users].[SetPassword]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return status;
        }

        /// <summary>
        /// Returns null when no row matches the ID.
        /// </summary>
        public UserEntity GetUserByUserId(Guid userId)
        {
            UserEntity user = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@UserID", userId);
                user = con.Query<UserEntity>("[Users].[GetUserByUserId]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return user;
        }

        /// <summary>
        /// Sends only first and last name, mobile number, gender and date of birth for user.Id; no
        /// other UserEntity field reaches the procedure.
        /// </summary>
        public StatusEntity UpdateUserByUserId(UserEntity user)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@UserID", user.Id);
                parameters.Add("@FirstName", user.FirstName);
                parameters.Add("@LastName", user.LastName);
                parameters.Add("@MobileNumber", user.MobileNumber);
                parameters.Add("@Gender", user.Gender);
                parameters.Add("@DOB", user.DOB);

                status = con.Query<StatusEntity>("[Users].[UpdateUserByUserId]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return status;
        }


        /// <summary>
        /// Only the temporary email key is sent, with no user ID, so the procedure alone decides
        /// which account the key belongs to.
        /// </summary>
        public StatusEntity VerificationMailID(string EmailTempKey)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@EmailTempKey", EmailTempKey);

                status = con.Query<StatusEntity>("[Users].[UpdateUserVerificationMailID]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return status;
        }

        /// <summary>
        /// Stores just the image name against the user ID; the image file is not handled here.
        /// </summary>
        public StatusEntity ProfileImage(string ImageName, Guid UserId)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@ImageName", ImageName);
                parameters.Add("@UserID", UserId);

                status = con.Query<StatusEntity>("[Users].[UpdateUserProfileImage]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return status;
        }

        /// <summary>
        /// Records a card recipient's contact details, message, sender, product, sub-product and
        /// price in a single procedure call.
        /// </summary>
        public StatusEntity InsertCardReceiverDetails(CardReceiverDetailsRequest details)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@EmailID", details.EmailID);
                parameters.Add("@FirstName", details.FirstName);
                parameters.Add("@LastName", details.LastName);
                parameters.Add("@MobileNumber", details.MobileNumber);
                parameters.Add("@Message", details.Message);
                parameters.Add("@SentBy", details.SentBy);
                parameters.Add("@ProductID", details.ProductID);
                parameters.Add("@SubProductID", details.SubProductID);
                parameters.Add("@Price", details.Price);
                status = con.Query<StatusEntity>("[Users].[InsertCardReceiverDetails]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Uses ToList rather than FirstOrDefault, so a user with no saved cards gets an empty
        /// list, not null; it returns PaymentCardDetailsEntity, a different type from the payment
        /// contract's method of the same name.
        /// </summary>
        public List<PaymentCardDetailsEntity> GetSavedCardDetails(Guid UserId)
        {
            List<PaymentCardDetailsEntity> list = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@UserId", UserId);
                list = con.Query<PaymentCardDetailsEntity>("[Users].[GetSavedCardDetails]", parameters, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Returns the first row from [Users].[ReSendMail] for the address, or null when none comes
        /// back.
        /// </summary>
        public ReSendMailResponse ReSendMail(string EmailID)
        {
            ReSendMailResponse response = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@EmailID", EmailID);
                response = con.Query<ReSendMailResponse>("[Users].[ReSendMail]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return response;
        }

        /// <summary>
        /// The pre-built response is replaced by the query result, so when [Users].[VerifyEmail]
        /// returns no row the method returns null, not an empty object.
        /// </summary>
        public VerifyEmailResponse ForgotPassword(string EmailID)
        {
            VerifyEmailResponse response = new VerifyEmailResponse();
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@EmailID", EmailID);
                response = con.Query<VerifyEmailResponse>("[Users].[VerifyEmail]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Sends the email address, new password and temporary key together; nothing here checks
        /// the key against the address, so that is left to [Users].[ResetPassword].
        /// </summary>
        public StatusEntity ResetPassword(ResetPasswordRequest request)
        {
            StatusEntity status = null;
            try
            {
                var parameters = new DynamicParameters();
                parameters.Add("@EmailID", request.EmailID);
                parameters.Add("@NewPassword", request.NewPassword);
                parameters.Add("@EmailTempKey", request.EmailTempKey);

                status = con.Query<StatusEntity>("[Users].[ResetPassword]", parameters, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }
    }
}
