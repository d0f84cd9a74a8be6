/*
 * Declares store location and QR scan data access: location creation, editing, listing and
 * enabling, banner toggling, and scan queries.
 */
using Rx.Entities;
using Rx.Entities.StoreEntity;
using System;
using System.Collections.Generic;

namespace Rx.Data.Interfaces
{
    public interface IStoreRepository
    {
        
        StatusEntity AddStoreLocation(AddStoreLocationRequest StoreLocationRequest);
        List<QRScanResponse> GetAllQRCodeScan();
        List<GetAllStoreDetailsResponse> GetAllStoreLocation();
        List<GetAllStoreDetailsResponse> GetStoreLocationByStoreID(Guid StoreID);
        /// <summary>
        /// Detail add and edit share one request type and return StoreInsertResponse, unlike
        /// AddStoreLocation, which returns a StatusEntity.
        /// </summary>
        StoreInsertResponse AddStoreLocationDetail(StoreLocationDetailsRequest req);
        StoreInsertResponse EditStoreLocationDetail(StoreLocationDetailsRequest req);
        StatusEntity EnableDisableStoreLocation(EnableDisableStoreRequest req);
        StatusEntity EnableDisableBanner(EnableDisableBannerRequest req);
        /// <summary>
        /// These four take no parameters, so the reporting period is chosen only by which method is
        /// called.
        /// </summary>
        List<QRCodeScanMapResponse> GetQRCodeScanMapToday();
        List<QRCodeScanMapResponse> GetQRCodeScanMapThisWeek();
        List<QRCodeScanMapResponse> GetQRCodeScanMapThisMonth();
        List<QRCodeScanMapResponse> GetQRCodeScanMapThisYear();
    }
}
