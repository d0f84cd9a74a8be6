/*
 * Reads and writes store locations, their banner links and QR scan data by calling stored
 * procedures in the Organisation schema through Dapper on the con member inherited from
 * BaseRepository. Each public method builds a DynamicParameters set, runs one procedure and maps
 * the result rows onto StoreEntity or StatusEntity types; any exception is passed on to the caller
 * by the catch blocks. The two store listing methods fold flat rows, one per store and banner
 * pair, into one object per StoreDetailID that carries a Bannerlist. Adding or editing a store has
 * two phases: the store procedure runs first, and only when it reports success are the banners
 * written one by one through MapBannerTable or EditMapBannerTable, whose status then replaces the
 * store response.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Rx.Entities;
using Dapper;
using Rx.Data.Interfaces;

namespace Rx.Data
{
    /// <summary>
    /// Every query passes null as its transaction argument, so the store write and the later banner
    /// writes go out as separate calls that this class never rolls back together.
    /// </summary>
    public class StoreRepository : BaseRepository, IStoreRepository
    {
        /// <summary>
        /// Only hands the configuration on; the con member used by every method comes from
        /// BaseRepository, not from this class.
        /// </summary>
        public StoreRepository(IConfiguration configuration) : base(configuration) { }

        /// <summary>
        /// Sends the store ID and coordinates to InsertStoreLocation and returns the first status
        /// row the procedure yields.
        /// </summary>
        public StatusEntity AddStoreLocation(StoreEntity.AddStoreLocationRequest StoreLocationRequest)
        {
            // The (false, "") default is overwritten by the query result, which FirstOrDefault
            // makes null when the procedure returns no row.
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                var param = new DynamicParameters();
                param.Add("@StoreID", StoreLocationRequest.StoreID);
                param.Add("@Latitude", StoreLocationRequest.Latitude);
                param.Add("@Longitude", StoreLocationRequest.Longitude);               
                // The positional arguments are the parameters, no transaction, buffered reading of
                // all rows before returning, the default timeout and the stored-procedure command
                // type; every other query in this class follows the same pattern.
                status = con.Query<StatusEntity>("[Organisation].[InsertStoreLocation]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
            return status;
        }

        /*---Get All qr code scanned data--*/
        public List<StoreEntity.QRScanResponse> GetAllQRCodeScan()
        {
            try
            {
                // ToList turns the buffered rows into the returned list, so an empty result gives
                // an empty list rather than null.
                return con.Query<StoreEntity.QRScanResponse>("[Organisation].[GetAllQRCodeScan]", null, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /*---Get All Stores data--*/
        public List<StoreEntity.GetAllStoreDetailsResponse> GetAllStoreLocation()
        {
            // responseList holds the raw rows and responseAllDetailsList the folded stores that
            // are returned; SubresponseList is rebuilt for each store below.
            List<StoreEntity.GetAllStoreDetailsResponse> responseList = new List<StoreEntity.GetAllStoreDetailsResponse>();
            List<StoreEntity.GetAllStoreDetailsResponse> responseAllDetailsList = new List<StoreEntity.GetAllStoreDetailsResponse>();
            List<StoreEntity.GetBannerListResponse> SubresponseList = new List<StoreEntity.GetBannerListResponse>();
            try
            {
                responseList = con.Query<StoreEntity.GetAllStoreDetailsResponse>("[Organisation].[GetAllStoreLocationDetails]", null, null, true, null, CommandType.StoredProcedure).ToList();
                // Groups the rows by StoreDetailID and takes every store field from the first row
                // of each group, so if the rows of one store disagree on a field, the first row
                // wins. Groups come out in the order in which their first row appears in the query
                // result.
                foreach (var item in responseList.GroupBy(x => new { x.StoreDetailID }).Select(x => new StoreEntity.GetAllStoreDetailsResponse
                {
                    StoreDetailID = x.Key.StoreDetailID,
                    PharmacyID = x.First().PharmacyID,
                    StoreID = x.First().StoreID,
                    StoreName = x.First().StoreName,
                    StoreAddressFirst = x.First().StoreAddressFirst,
                    StoreAddressSecond = x.First().StoreAddressSecond,
                    City = x.First().City,
                    State = x.First().State,
                    ZipCode = x.First().ZipCode,
                    Latitude = x.First().Latitude,
                    Longitude = x.First().Longitude,
                    CreatedDate = x.First().CreatedDate,
                    StoreIsActive = x.First().StoreIsActive,
                }).ToList())
                {
                    // Rescans all rows for this store. With rows (A, B1), (A, B2) and (C, B3),
                    // store A gets banners B1 and B2, store C gets B3, and two stores are
                    // returned.
                    var getStoreTypeid = responseList.Where(x => x.StoreDetailID == item.StoreDetailID).ToList();
                    // A fresh list for each store, so no two stores share one Bannerlist instance.
                    SubresponseList = new List<StoreEntity.GetBannerListResponse>();
                    // Every row of the store becomes a banner entry, so a store row with no banner
                    // still adds one entry holding whatever banner columns that row carries.
                    foreach (var subitem in getStoreTypeid)
                    {
                        SubresponseList.Add(new StoreEntity.GetBannerListResponse
                        {
                            BannerID = subitem.BannerID,
                            BannerDetailID = subitem.BannerDetailID,
                            BannerIsActive = subitem.BannerIsActive
                        });
                    }
                    // The grouped item is copied once more, now with its banner list attached.
                    responseAllDetailsList.Add(new StoreEntity.GetAllStoreDetailsResponse
                    {
                        StoreDetailID = item.StoreDetailID,
                        PharmacyID = item.PharmacyID,
                        StoreID = item.StoreID,
                        StoreName = item.StoreName,
                        StoreAddressFirst = item.StoreAddressFirst,
                        StoreAddressSecond = item.StoreAddressSecond,
                        City = item.City,
                        State = item.State,
                        ZipCode = item.ZipCode,
                        Latitude = item.Latitude,
                        Longitude = item.Longitude,
                        CreatedDate = item.CreatedDate,
                        StoreIsActive = item.StoreIsActive,
                        Bannerlist = SubresponseList
                    });
                }
                // With no rows from the procedure, no groups form and an empty list is returned.
                return responseAllDetailsList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public List<StoreEntity.GetAllStoreDetailsResponse> GetStoreLocationByStoreID(Guid storeid)
        {
            List<StoreEntity.GetAllStoreDetailsResponse> responseList = new List<StoreEntity.GetAllStoreDetailsResponse>();
            List<StoreEntity.GetAllStoreDetailsResponse> responseAllDetailsList = new List<StoreEntity.GetAllStoreDetailsResponse>();
            List<StoreEntity.GetBannerListResponse> SubresponseList = new List<StoreEntity.GetBannerListResponse>();
            try
            {
                var param = new DynamicParameters();
                param.Add("@StoreDetailID", storeid);
                // AsList returns the buffered result as a List, and this method then folds it in
                // the same way as GetAllStoreLocation.
                responseList = con.Query<StoreEntity.GetAllStoreDetailsResponse>("[Organisation].[GetAllStoreLocationDetailsByStoreID]", param, null, true, null, CommandType.StoredProcedure).AsList();
                // Same flattening as GetAllStoreLocation: rows sharing a StoreDetailID become one
                // store with its banners gathered into Bannerlist.
                foreach (var item in responseList.GroupBy(x => new { x.StoreDetailID }).Select(x => new StoreEntity.GetAllStoreDetailsResponse
                {
                    StoreDetailID = x.Key.StoreDetailID,
                    PharmacyID = x.First().PharmacyID,
                    StoreID = x.First().StoreID,
                    StoreName = x.First().StoreName,
                    StoreAddressFirst = x.First().StoreAddressFirst,
                    StoreAddressSecond = x.First().StoreAddressSecond,
                    City = x.First().City,
                    State = x.First().State,
                    ZipCode = x.First().ZipCode,
                    Latitude = x.First().Latitude,
                    Longitude = x.First().Longitude,
                    CreatedDate = x.First().CreatedDate,
                    StoreIsActive = x.First().StoreIsActive,
                }).ToList())
                {
                    var getStoreTypeid = responseList.Where(x => x.StoreDetailID == item.StoreDetailID).ToList();
                    SubresponseList = new List<StoreEntity.GetBannerListResponse>();
                    foreach (var subitem in getStoreTypeid)
                    {
                        SubresponseList.Add(new StoreEntity.GetBannerListResponse
                        {
                            BannerID = subitem.BannerID,
                            BannerDetailID = subitem.BannerDetailID,
                            BannerIsActive = subitem.BannerIsActive
                        });
                    }
                    responseAllDetailsList.Add(new StoreEntity.GetAllStoreDetailsResponse
                    {
                        StoreDetailID = item.StoreDetailID,
                        PharmacyID = item.PharmacyID,
                        StoreID = item.StoreID,
                        StoreName = item.StoreName,
                        StoreAddressFirst = item.StoreAddressFirst,
                        StoreAddressSecond = item.StoreAddressSecond,
                        City = item.City,
                        State = item.State,
                        ZipCode = item.ZipCode,
                        Latitude = item.Latitude,
                        Longitude = item.Longitude,
                        CreatedDate = item.CreatedDate,
                        StoreIsActive = item.StoreIsActive,
                        Bannerlist = SubresponseList
                    });

                }
                return responseAllDetailsList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Inserts a store and then links the banners listed in the request to it; the returned
        /// response comes either from the store insert or, when banners were written, from the
        /// banner step.
        /// </summary>
        public StoreEntity.StoreInsertResponse AddStoreLocationDetail(StoreEntity.StoreLocationDetailsRequest requestList)
        {
            StoreEntity.StoreInsertResponse response = new StoreEntity.StoreInsertResponse();
            List<StoreEntity.StoreLocationDetailsRequest> storeInsertrRequestlist = new List<StoreEntity.StoreLocationDetailsRequest>();
            try
            {
                var param = new DynamicParameters();
                param.Add("@PharmacyID", requestList.PharmacyID);
                param.Add("@StoreName", requestList.StoreName);
                param.Add("@StoreID", requestList.StoreID);
                param.Add("@StoreAddressFirst", requestList.StoreAddressFirst);
                param.Add("@StoreAddressSecond", requestList.StoreAddressSecond);
                param.Add("@City", requestList.City);
                param.Add("@State", requestList.State);
                param.Add("@ZipCode", requestList.ZipCode);
                param.Add("@Latitude", requestList.Latitude);
                param.Add("@Longitude", requestList.Longitude);
                param.Add("@UserID", requestList.UserID);

                // The first row of InsertStoreDetails supplies Success and Message, and the
                // StoreDetailID that the banner links use.
                response = con.Query<StoreEntity.StoreInsertResponse>("[Organisation].[InsertStoreDetails]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();

                // Banners are written only after the store insert succeeds and when the request
                // lists at least one; otherwise the insert response is returned unchanged.
                // Bannerlist must be non-null, since its Count is read here.
                if (response.Success == true && requestList.Bannerlist.Count > 0)
                {

                    var count = requestList.Bannerlist.Count;
                    // The StoreDetailID returned by the insert, not a field of the request, links
                    // each banner to the new store.
                    var CODStatus = MapBannerTable(requestList.Bannerlist, response.StoreDetailID, requestList.UserID);
                    // The banner status replaces the insert response, so the caller gets only its
                    // Message and Success, and StoreDetailID and every other field stay at their
                    // defaults.
                    response = new StoreEntity.StoreInsertResponse()
                    {
                        Message = CODStatus.Message,
                        Success = CODStatus.Success
                    };
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return response;
        }

        /// <summary>
        /// Links each banner to the store, making one procedure call per banner. The first failed
        /// status stops the loop and is returned, else the last one; an empty list returns the
        /// initial (false, "") status.
        /// </summary>
        private StatusEntity MapBannerTable(List<StoreEntity.GetBannerListResponse> Bannerlist, Guid StoreDetailID, Guid UserID)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                // One parameter set serves the whole loop: Dapper's Add replaces the value stored
                // under an existing name, so each call sees the current banner's ID alongside the
                // same user and store.
                var param = new DynamicParameters();
                foreach (var item in Bannerlist)
                {
                    param.Add("@UserID", UserID);
                    param.Add("@StoreDetailID", StoreDetailID);
                    param.Add("@BannerID", item.BannerID);
                    status = con.Query<StatusEntity>("[Organisation].[InsertBannerDetails]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                    if (!status.Success)
                        break;
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return status;
        }


        /// <summary>
        /// Follows the same two phases as AddStoreLocationDetail, but also sends the request's
        /// StoreDetailID and StoreIsActive so that EditStoreDetails works on an existing store.
        /// </summary>
        public StoreEntity.StoreInsertResponse EditStoreLocationDetail(StoreEntity.StoreLocationDetailsRequest requestList)
        {
            StoreEntity.StoreInsertResponse response = new StoreEntity.StoreInsertResponse();
            List<StoreEntity.StoreLocationDetailsRequest> storeInsertrRequestlist = new List<StoreEntity.StoreLocationDetailsRequest>();

            try
            {
                var param = new DynamicParameters();
                param.Add("@StoreDetailID", requestList.StoreDetailID);
                param.Add("@PharmacyID", requestList.PharmacyID);
                param.Add("@StoreName", requestList.StoreName);
                param.Add("@StoreID", requestList.StoreID);
                param.Add("@StoreAddressFirst", requestList.StoreAddressFirst);
                param.Add("@StoreAddressSecond", requestList.StoreAddressSecond);
                param.Add("@City", requestList.City);
                param.Add("@State", requestList.State);
                param.Add("@ZipCode", requestList.ZipCode);
                param.Add("@Latitude", requestList.Latitude);
                param.Add("@Longitude", requestList.Longitude);
                param.Add("@UserID", requestList.UserID);
                // Dapper strips a leading @ from parameter names, so this name reaches the
                // procedure in the same form as the others.
                param.Add("IsActive", requestList.StoreIsActive);

                // The first row of EditStoreDetails decides whether the banner step runs and
                // supplies the StoreDetailID it uses.
                response = con.Query<StoreEntity.StoreInsertResponse>("[Organisation].[EditStoreDetails]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();

                if (response.Success == true && requestList.Bannerlist.Count > 0)
                {

                    var count = requestList.Bannerlist.Count;
                    // Banner edits use the StoreDetailID returned by EditStoreDetails, not the one
                    // sent in the request.
                    var CODStatus = EditMapBannerTable(requestList.Bannerlist, response.StoreDetailID, requestList.UserID);
                    // As in the add path, a banner status replaces the store response and leaves
                    // every field but Message and Success at its default.
                    response = new StoreEntity.StoreInsertResponse()
                    {
                        Message = CODStatus.Message,
                        Success = CODStatus.Success
                    };
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return response;


        }
        /// <summary>
        /// Updates each banner row for the store, including its active flag, with one procedure
        /// call per banner. The first failed status stops the loop and is returned, else the last
        /// one.
        /// </summary>
        private StatusEntity EditMapBannerTable(List<StoreEntity.GetBannerListResponse> BannerList, Guid StoreDetailID, Guid UserID)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                // Reused across the loop as in MapBannerTable; each call also carries the banner's
                // BannerDetailID and its own active flag, which the names replace on every pass.
                var param = new DynamicParameters();
                foreach (var item in BannerList)
                {
                    param.Add("@UserID", UserID);
                    param.Add("@StoreDetailID", StoreDetailID);
                    param.Add("@BannerID", item.BannerID);
                    param.Add("@BannerDetailID", item.BannerDetailID);
                    param.Add("@IsActive", item.BannerIsActive);
                    status = con.Query<StatusEntity>("[Organisation].[EditBannerDetails]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
                    if (!status.Success)
                        break;
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            return status;
        }

        /// <summary>
        /// Passes the caller's Value through unchanged for the given StoreDetailID.
        /// </summary>
        public StatusEntity EnableDisableStoreLocation(StoreEntity.EnableDisableStoreRequest request)
        {
            StatusEntity res = null;

            try
            {
                var param = new DynamicParameters();
                param.Add("@StoreDetailID", request.StoreDetailID);
                param.Add("@Value", request.Value);
                // res stays null if the procedure returns no row, and callers get that null back.
                res = con.Query<StatusEntity>("[Organisation].[EnableDisableStoreLocation]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }
        /// <summary>
        /// Works like EnableDisableStoreLocation, but addresses one banner link by its
        /// BannerDetailID.
        /// </summary>
        public StatusEntity EnableDisableBanner(StoreEntity.EnableDisableBannerRequest request)
        {
            StatusEntity res = null;

            try
            {
                var param = new DynamicParameters();
                param.Add("@BannerDetailID", request.BannerDetailID);
                param.Add("@Value", request.Value);
                // As above, null comes back when the procedure yields no status row.
                res = con.Query<StatusEntity>("[Organisation].[EnableDisableBannerDetails]", param, null, true, null, CommandType.StoredProcedure).FirstOrDefault();
            }
            catch (Exception e)
            {
                throw e;
            }
            return res;
        }

        //Dashboard methods
        public List<StoreEntity.QRCodeScanMapResponse> GetQRCodeScanMapToday()
        {
            // The four dashboard queries differ only in the procedure they call. Each sends an
            // empty parameter set, so any period limit comes from the procedure itself, and each
            // returns an empty list when there are no rows.
            List<StoreEntity.QRCodeScanMapResponse> res = null;

            try
            {
                var param = new DynamicParameters();
                res = con.Query<StoreEntity.QRCodeScanMapResponse>("[Organisation].[GetQRCodeScanMapToday]", param, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

        /// <summary>
        /// Calls GetQRCodeScanMapWeek with no parameters and returns its rows as a list.
        /// </summary>
        public List<StoreEntity.QRCodeScanMapResponse> GetQRCodeScanMapThisWeek()
        {
            List<StoreEntity.QRCodeScanMapResponse> res = null;

            try
            {
                var param = new DynamicParameters();
                res = con.Query<StoreEntity.QRCodeScanMapResponse>("[Organisation].[GetQRCodeScanMapWeek]", param, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }
        /// <summary>
        /// Calls GetQRCodeScanMapMonth with no parameters and returns its rows as a list.
        /// </summary>
        public List<StoreEntity.QRCodeScanMapResponse> GetQRCodeScanMapThisMonth()
        {
            List<StoreEntity.QRCodeScanMapResponse> res = null;

            try
            {
                var param = new DynamicParameters();
                res = con.Query<StoreEntity.QRCodeScanMapResponse>("[Organisation].[GetQRCodeScanMapMonth]", param, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }
        /// <summary>
        /// Calls GetQRCodeScanMapYear with no parameters and returns its rows as a list.
        /// </summary>
        public List<StoreEntity.QRCodeScanMapResponse> GetQRCodeScanMapThisYear()
        {
            List<StoreEntity.QRCodeScanMapResponse> res = null;

            try
            {
                var param = new DynamicParameters();
                res = con.Query<StoreEntity.QRCodeScanMapResponse>("[Organisation].[GetQRCodeScanMapYear]", param, null, true, null, CommandType.StoredProcedure).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return res;
        }

    }
}
