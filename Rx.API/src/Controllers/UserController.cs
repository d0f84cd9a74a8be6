/*
 * Manages user accounts: registration with a verification email, confirmation by emailed key,
 * password change, profile read and update, and profile image upload. It also stores card receiver
 * details and lists saved cards. Passwords go through EncryptDecrypt.Base64EncodingMethod before
 * reaching the repository, both at registration and in ChangePassword, so stored and compared
 * values share one form. Endpoints that act on the signed-in user overwrite ids in the request
 * with the inherited UserId. AddUser collects mail settings from the SendMail configuration
 * section and passes them to SendVerificationMail, which fills an HTML template with the
 * verification link.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Rx.API.Helper;
using Rx.API.Logging;
using Rx.API.Middleware;
using Rx.Data.Interfaces;
using Rx.Entities;
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace Rx.API.Controllers
{
    /// <summary>
    /// For managing the user details
    /// </summary>
    [Authorize]
    public class UserController : BaseController
    {
        private readonly IUserRepository _userRepository;
        private readonly AppSettings _appSettings;
        private readonly IConfiguration _configuration;
        private IHostingEnvironment _hostingEnvironment;

        public UserController(IUserRepository userRepository, IOptions<AppSettings> appSettings, IConfiguration configuration, IHostingEnvironment hostingEnvironment)
        {
            _userRepository = userRepository;
            _appSettings = appSettings.Value;
            _configuration = configuration;
            _hostingEnvironment = hostingEnvironment;
        }

        /// <summary>
        /// For registering a new user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        [HttpPost("AddUser")]
        [AllowAnonymous]
        public AddUserResponse AddUser([FromBody]AddUserRequest user)
        {
            // The repository's response is returned whether or not registration succeeded, and
            // mail is sent only on Success. If sending throws, the exception reaches the catch
            // below even though the user was already added.
            AddUserResponse res = null;
            try
            {
                // The password is transformed before storage so that ChangePassword, which applies
                // the same method, can match it later.
                user.Password = EncryptDecrypt.Base64EncodingMethod(user.Password);
                res = _userRepository.AddUser(user);
                if (res.Success)
                {
                    //Send verification mail
                    var req = new SendVerificationMailReq();

                    req.UserID = res.UserID;
                    req.ToEmailID = res.EmailID;
                    req.FromMail = _configuration.GetValue<string>("SendMail:FromMail");
                    req.Subject = "Please verify your email address";
                    req.MailPwd = _configuration.GetValue<string>("SendMail:MailPwd");
                    req.SmtpHost = _configuration.GetValue<string>("SendMail:SmtpHost");
                    // GetValue<int> gives 0 when the key is missing, and that 0 is then used as
                    // the SMTP port.
                    req.SmtpPort = _configuration.GetValue<int>("SendMail:SmtpPort");
                    // The template path is resolved against the process's current directory, not
                    // the hosting content root.
                    req.MailTempPath = Path.Combine(System.Environment.CurrentDirectory, _configuration.GetValue<string>("SendMail:MailTempPath"));
                    req.DisplayNameForVerify = _configuration.GetValue<string>("SendMail:DisplayNameForVerify");
                    // The link ends with the repository's EmailTempKey. That key comes back later
                    // as the query value of VerificationMailID.
                    req.VerifyMailLink = _configuration.GetValue<string>("SendMail:VerifyMailLink") + res.EmailTempKey;

                    SendVerificationMail(req);
                }
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "AddUser", ex);
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// For changing the password
        /// </summary>
        /// <param name="changePassword"></param>
        /// <returns></returns>
        [HttpPost("ChangePassword")]
        public StatusEntity ChangePassword([FromBody]ChangePasswordRequest changePassword)
        {
            StatusEntity res = null;
            try
            {
                // The id always comes from the signed-in user, so a body cannot change another
                // account's password.
                changePassword.UserID = UserId;
                // Both old and new passwords are transformed the same way as at registration, so
                // the repository compares like with like.
                changePassword.OldPassword = EncryptDecrypt.Base64EncodingMethod(changePassword.OldPassword);
                changePassword.NewPassword = EncryptDecrypt.Base64EncodingMethod(changePassword.NewPassword);
                res = _userRepository.ChangePassword(changePassword);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// For getting the user details by UserId
        /// </summary>
        /// <returns></returns>
        [HttpGet("GetUserByUserId")]
        public UserEntity GetUserByUserId()
        {
            UserEntity res = null;
            var appBaseUrl = MyHttpContext.AppBaseUrl;
            try
            {
                res = _userRepository.GetUserByUserId(UserId);
                // A null user from the repository makes this line throw, which is logged and
                // rethrown. Otherwise the stored file name becomes the configured folder path plus
                // "\" plus that name.
                res.ProfileImage = Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:ProfileImageFolder")) + "\\" + res.ProfileImage;
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "GetUserByUserId", ex);
                throw ex;
            }
            return res;
        }

        [HttpPost("UpdateUserByUserId")]
        public StatusEntity UpdateUserByUserId([FromBody]UserEntity user)
        {
            StatusEntity res = null;
            try
            {
                // The id from the request body is replaced with the signed-in user's id before the
                // update.
                user.Id = UserId;
                res = _userRepository.UpdateUserByUserId(user);
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "UpdateUserByUserId", ex);
                throw ex;
            }
            return res;
        }

        [HttpGet("Test")]
        [AllowAnonymous]
        public string Test()
        {
            return "string";
        }
        /// <summary>
        /// The returned string is the empty initial value on every successful send. Failures show
        /// up as exceptions instead: SmtpException is logged here and rethrown, while other
        /// exceptions, such as a missing template file, pass through without being logged here.
        /// </summary>
        public static string SendVerificationMail(SendVerificationMailReq req)
        {
            string mailSent = "";
            try
            {
                NetworkCredential loginInfo = new NetworkCredential(req.FromMail, req.MailPwd);
                using MailMessage msg = new MailMessage();

                msg.From = new MailAddress(req.FromMail, req.DisplayNameForVerify);

                //To Adresss
                msg.To.Add(req.ToEmailID);

                msg.Subject = req.Subject;

                using (StreamReader reader = new StreamReader(req.MailTempPath))
                {
                    // Every "{memberNumber}" placeholder in the template file is replaced by the
                    // full verification link.
                    msg.Body = ReplaceTemplate("{memberNumber}", req.VerifyMailLink, reader.ReadToEnd());
                }

                using SmtpClient smtpClient = new SmtpClient
                {
                    Host = req.SmtpHost, // smtp server address here,
                    Port = req.SmtpPort,
                    UseDefaultCredentials = false,
                    EnableSsl = true,
                    Credentials = loginInfo
                };

                // The body is flagged as HTML before Send, since the template is HTML.
                msg.IsBodyHtml = true;

                // Sending is synchronous, so the registration request waits until the SMTP server
                // accepts or rejects the message.
                smtpClient.Send(msg);
            }
            catch (SmtpException ex)
            {
                SerilogLogging.LogException("UserController", "SendMail", ex);
                throw ex;
            }
            return mailSent;
        }


        /// <summary>
        /// string.Replace swaps every occurrence of key, ordinally. A null value removes the key,
        /// and a null template throws.
        /// </summary>
        public static string ReplaceTemplate(string key, string value, string template)
        {
            return template.Replace(key, value);
        }

        [HttpGet("VerificationMailID")]
        [AllowAnonymous]
        public StatusEntity VerificationMailID(string EmailTempKey)
        {
            StatusEntity res = null;
            try
            {
                // The key comes from the query string. The repository alone decides whether it
                // matches an account.
                res = _userRepository.VerificationMailID(EmailTempKey);
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "VerificationMailID", ex);
                throw ex;
            }
            return res;
        }

        [HttpPost("ProfileImage")]
        public async Task<StatusEntity> ProfileImage()
        {
            // Takes the first uploaded form file. When no file is sent, Files[0] throws and the
            // exception is rethrown.
            var UserID = UserId;
            StatusEntity info = new StatusEntity(false, "");
            try
            {
                var file = Request.Form.Files[0];
                var appBaseUrl = MyHttpContext.AppBaseUrl;

                var folderName = "ProfileImages";
                var webRootPath = _hostingEnvironment.ContentRootPath;
                // Files are written to ProfileImages under the content root, and the folder is
                // created on first use.
                var newPath = Path.Combine(webRootPath, folderName);
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }

                // An empty file writes nothing and leaves the initial Success false status with an
                // empty Message.
                if (file.Length > 0)
                {
                    // The name is "IMG", the user id, then a timestamp as two-digit day, month,
                    // four-digit year, hour, minute and second, with ".jpg" added whatever the
                    // upload type. Two uploads by the same user in the same second get the same
                    // name, and FileMode.Create overwrites the earlier file.
                    var ProfileImageName = "IMG" + UserID + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".jpg";
                    var filePath = Path.Combine(newPath, ProfileImageName);


                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    // On success the repository's Message is taken as the stored file name and
                    // expanded into the same kind of path as in GetUserByUserId.
                    info = _userRepository.ProfileImage(ProfileImageName, UserID);

                    if (info.Success)
                    {
                        info.Message = Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:ProfileImageFolder")) + "\\" + info.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return info;
        }

        /// <summary>
        /// for adding card receiver details
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        [HttpPost("InsertCardReceiverDetails")]
        public async Task<StatusEntity> InsertCardReceiverDetails([FromBody]CardReceiverDetailsRequest details)
        {
            StatusEntity res = null;
            try
            {
                // SentBy is forced to the signed-in user, matching what PaymentController.Charge
                // does for receiver details.
                details.SentBy = UserId;
                res = _userRepository.InsertCardReceiverDetails(details);
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "InsertCardReceiverDetails", ex);
                throw ex;
            }
            return res;
        }

        [HttpGet("Test2")]
        [AllowAnonymous]
        public string Test2(string TestParam1)
        {
            try
            {                
                // Returns a fixed text, and the parameter is ignored.
                return "Success";                
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "Test2", ex);
                throw ex;
            }            
        }

        /// <summary>
        /// for getting the card list of user
        /// </summary>
        /// <returns></returns>
        [HttpGet("GetCardList")]
        public async Task<List<PaymentCardDetailsEntity>> GetSavedCardDetails()
        {
            try
            {
                // Cards are listed only for the signed-in user's id. The log entry uses the route
                // name GetCardList rather than the method name.
                return _userRepository.GetSavedCardDetails(UserId);                
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("UserController", "GetCardList", ex);
                throw ex;
            }
        }

    }

}
