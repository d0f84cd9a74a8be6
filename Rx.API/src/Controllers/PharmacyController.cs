/*
 * Serves pharmacy data from the repository and turns each stored logo file name into a path under
 * the application's base URL. That path is built from MyHttpContext.AppBaseUrl and the configured
 * Images:PharmacyImageFolder. GetPharmacyList and GetImageURL accept anonymous callers, while
 * GetPharmacy falls under the class-level Authorize attribute. Repository failures are logged with
 * controller and action names and then rethrown.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Rx.API.Logging;
using Rx.API.Middleware;
using Rx.Data.Interfaces;
using Rx.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Rx.API.Controllers
{
    [Authorize]
    public class PharmacyController : BaseController
    {
        private readonly IPharmacyRepository _pharmacyRepository;
        private readonly IConfiguration _configuration;
        private IHostingEnvironment _hostingEnvironment;

        public PharmacyController(IPharmacyRepository pharmacyRepository, IConfiguration configuration, IHostingEnvironment environment)
        {
            _pharmacyRepository = pharmacyRepository;
            _configuration = configuration;
            _hostingEnvironment = environment;
        }

        [HttpGet("GetPharmacyList")]
        [AllowAnonymous]
        public async Task<List<PharmacyEntity>> GetPharmacyList()
        {
            // The list is replaced by the repository result. A null result would make the loop
            // throw, and the catch would log and rethrow that.
            List<PharmacyEntity> pharmacyEntity = new List<PharmacyEntity>();
            string appBaseUrl = MyHttpContext.AppBaseUrl;
            try
            {
                pharmacyEntity = _pharmacyRepository.GetPharmacyList();
                foreach (PharmacyEntity data in pharmacyEntity)
                {
                    // Path.Combine joins the base URL and folder, then a backslash and the stored
                    // name are appended. A logo "a.png" therefore ends as the combined prefix
                    // followed by "\a.png". The folder setting is read again for every pharmacy.
                    data.Logo = Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + data.Logo;
                }
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("PharmacyController", "GetPharmacyList", ex);
                throw ex;
            }
            return pharmacyEntity;
        }

        [HttpGet("GetImageURL")]
        [AllowAnonymous]
        public string GetImageURL()
        {
            try
            {
                string appBaseUrl = MyHttpContext.AppBaseUrl;
                // Uses the same prefix rule as GetPharmacyList but with a fixed file name.
                // Exceptions are rethrown without being logged.
                return Path.Combine(appBaseUrl, _configuration.GetValue<string>("Images:PharmacyImageFolder")) + "\\" + "Walmart.png";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// This method is used to get the pharmacy
        /// </summary>
        /// <returns></returns>
        [HttpGet("GetPharmacy")]
        public async Task<PharmacyEntity> GetPharmacy()
        {
            PharmacyEntity result = null;
            try
            {
                // The repository's result is returned unchanged, including null, and no logo path
                // is built here.
                result = _pharmacyRepository.GetPharmacy();
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("PharmacyController", "GetPharmacy", ex);
                throw ex;
            }
            return result;
        }

    }
}
