/*
 * Reads pharmacy rows through the single procedure [Product].[GetPharmacyList], either as a full
 * list or as just the first row. Neither method catches exceptions, so database errors pass
 * straight to the caller.
 */
using Dapper;
using Microsoft.Extensions.Configuration;
using Rx.Data.Interfaces;
using Rx.Entities;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Rx.Data
{
    public class PharmacyRepository : BaseRepository, IPharmacyRepository
    {
        public PharmacyRepository(IConfiguration configuration)
               : base(configuration)
        {

        }
        public List<PharmacyEntity> GetPharmacyList()
        {
            IEnumerable<PharmacyEntity> list=con.Query<PharmacyEntity>("[Product].[GetPharmacyList]", commandType: CommandType.StoredProcedure);
            return list.ToList();
        }
        /// <summary>
        /// Runs the same procedure as GetPharmacyList and keeps only the first row. It returns null
        /// when there are no rows.
        /// </summary>
        public PharmacyEntity GetPharmacy()
        {
            IEnumerable<PharmacyEntity> pharmacyList = con.Query<PharmacyEntity>("[Product].[GetPharmacyList]", commandType: CommandType.StoredProcedure);
            return pharmacyList.FirstOrDefault();
        }
    }
}
