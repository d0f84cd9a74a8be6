/*
 * Contract for reading every pharmacy as a list, or a single pharmacy without any key.
 */
using Rx.Entities;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IPharmacyRepository
    {
        List<PharmacyEntity> GetPharmacyList();
        PharmacyEntity GetPharmacy();
    }
}
