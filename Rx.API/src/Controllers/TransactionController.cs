/*
 * Provides read-only, authorized endpoints for the signed-in user's wallet, dashboard summary and
 * received cards. Each one passes the inherited UserId to the transaction repository, along with
 * EmailId for the wallet and the summary. The wallet and received-card lists get their pharmacy
 * logo names expanded into paths from MyHttpContext.AppBaseUrl and the Images:PharmacyImageFolder
 * setting. Failures are logged with controller and action names and then rethrown.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Rx.API.Helper;
using Rx.API.Logging;
using Rx.API.Middleware;
using Rx.Data.Interfaces;
using Rx.Entities;

namespace Rx.API.Controllers
{
    /// <summary>
    /// For managing the transaction details
    /// </summary>
    [Authorize]
    public class TransactionController : BaseController
    {
        private readonly ITransactionRepository _transactionRepository;
        private readonly IConfiguration _configuration;
        public TransactionController(ITransactionRepository transactionRepository, IConfiguration configuration)
        {
            _transactionRepository = transactionRepository;
            _configuration = configuration;
        }

        [HttpGet("ViewMyWallet")]
        public List<ViewMyWalletResponse> ViewMyWallet()
        {
            List<ViewMyWalletResponse> res = null;
            try
            {
                // Both the user id and the email are handed to the repository, which decides how
                // they select wallet entries.
                res = _transactionRepository.ViewMyWallet(UserId, EmailId);
                // If the repository returns null, this loop throws, and the catch logs and
                // rethrows the exception.
                foreach (var item in res)
                {
                    // The bare file name stays in PharmacyLogo, and the full path goes into the
                    // separate PharmacyLogoPath. Without the "\" appended before it, the file name
                    // would run straight onto the folder name.
                    item.PharmacyLogoPath = System.IO.Path.Combine(MyHttpContext.AppBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + item.PharmacyLogo;
                }
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("TransactionController", "ViewMyWallet", ex);
                throw ex;
            }
            return res;
        }

        [HttpGet("ViewDashboardSummary")]
        public DashboardSummary ViewDashboardSummary()
        {
            DashboardSummary res = null;
            try
            {
                // The summary object is passed through unchanged. Null is possible if the
                // repository returns it.
                res = _transactionRepository.ViewDashboardSummary(UserId, EmailId);
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("TransactionController", "ViewDashboardSummary", ex);
                throw ex;
            }
            return res;
        }

        [HttpGet("ViewMyReceivedCards")]
        public List<ViewMyReceivedCardsResponse> ViewMyReceivedCards()
        {
            List<ViewMyReceivedCardsResponse> res = null;
            try
            {
                // Only the user id is passed here. Unlike the wallet, received cards are not
                // looked up by email.
                res = _transactionRepository.ViewMyReceivedCards(UserId);
                foreach (var item in res)
                {
                    // Built exactly as in ViewMyWallet, so both lists point logos at the same
                    // folder.
                    item.PharmacyLogoPath = System.IO.Path.Combine(MyHttpContext.AppBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + item.PharmacyLogo;
                }
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("TransactionController", "ViewMyReceivedCards", ex);
                throw ex;
            }
            return res;
        }

    }
}
