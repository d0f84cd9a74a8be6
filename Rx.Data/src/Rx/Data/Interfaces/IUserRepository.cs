/*
 * Contract for user accounts: creating one or many users, changing, setting and resetting
 * passwords, reading and updating a profile, email verification and resend, profile images, card
 * receivers and saved cards.
 */
using Rx.Entities;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IUserRepository
    {
        AddUserResponse AddUser(AddUserRequest req);
        /// <summary>
        /// Overloads AddUser by argument type so a list of requests is added in one call.
        /// </summary>
        List<AddUserResponse> AddUser(List<AddUserRequest> req);
        StatusEntity ChangePassword(ChangePasswordRequest changePassword);
        UserEntity GetUserByUserId(Guid userId);
        StatusEntity UpdateUserByUserId(UserEntity user);
        StatusEntity VerificationMailID(string EmailTempKey);
        StatusEntity ProfileImage(string ImageName, Guid UserId);
        StatusEntity InsertCardReceiverDetails(CardReceiverDetailsRequest details);
        List<PaymentCardDetailsEntity> GetSavedCardDetails(Guid UserId);
        ReSendMailResponse ReSendMail(string EmailID);
        VerifyEmailResponse ForgotPassword(string EmailID);
        StatusEntity ResetPassword(ResetPasswordRequest request);
        StatusEntity SetPassword(ChangePasswordRequest ChangePasswordRequest);

    }
}
