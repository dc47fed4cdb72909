/*
 * Sends Vehicles requests through a HttpRequestHelper owned by the instance. Each relative URL is
 * built from a format string and phId before the method awaits the helper's Get or Post. Reads of
 * one vehicle go through Get, and the list, create, edit and delete calls go through Post with the
 * pagination query or the vehicle as the payload. Only FindVehiclesPhById puts the token in the
 * URL, using the value AuthToken has already stored encoded.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Newtonsoft.Json;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    /// <summary>
    /// VehicleServiceAccess, handle request with Vehicles JSON Webservice
    /// </summary>
    public class VehicleServiceAccess
    {
        /// <summary>
        /// AuthToken
        /// </summary>
        private string authToken;
        public string AuthToken
        {
            get { return authToken; }
            // The setter depends on httpRequestHelper, which either constructor assigns. Each
            // instance holds its own token, so separate instances need it set separately.
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;
        /// <summary>
        /// Vehicles Service Access Constructor
        /// </summary>
        public VehicleServiceAccess()
        {
            // No endpoint is passed, so requests use whatever default HttpRequestHelper sets up.
            httpRequestHelper = new HttpRequestHelper();
        }
        /// <summary>
        /// Vehicles Service Access Constructor, with conf
        /// </summary>
        public VehicleServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }
        /// <summary>
        /// Find Vehicles List
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="param">PropertiesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Vehicle>>> FindVehicles(long phId, PropertiesPaginationQuery param)
        {
            string formatUrlVehicleList = "/Vehicles/Index?phId={0}";
            StringBuilder urlVehicles = new StringBuilder();
            urlVehicles.AppendFormat(formatUrlVehicleList, phId);
            // The URL carries phId only; filters and page settings are in the posted param.
            return await httpRequestHelper.Post<PagedResponse<Vehicle>>(urlVehicles.ToString(), param);
        }
        /// <summary>
        /// Find Vehicle
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="VehicleId">Vehicle iD</param>
        public async Task<APIResponse<Vehicle>> FindVehicle(long phId, long VehicleId)
        {
            string formatUrlVehicle = "/Vehicles/Vehicle/{1}?phId={0}";
            StringBuilder urlVehicle = new StringBuilder();
            // phId is argument {0} and the id is argument {1}, so phId 9 and VehicleId 4 give
            // "/Vehicles/Vehicle/4?phId=9".
            urlVehicle.AppendFormat(formatUrlVehicle, phId, VehicleId);
            return await httpRequestHelper.Get<Vehicle>(urlVehicle.ToString());
        }
        /// <summary>
        /// Create New Vehicle
        /// </summary>
        /// <param name="vehicle">Vehicle</param>
        public async Task<APIResponse<bool>> CreateVehicle(long phId, Vehicle vehicle)
        {
            string formatUrlCreateVehicle = "/Vehicles/Create?phId={0}";
            StringBuilder urlCreateVehicle = new StringBuilder();
            urlCreateVehicle.AppendFormat(formatUrlCreateVehicle, phId);
            return await httpRequestHelper.Post<bool>(urlCreateVehicle.ToString(), vehicle);
        }
        /// <summary>
        /// Edit Vehicle
        /// </summary>
        /// <param name="vehicle">Vehicle</param>
        public async Task<APIResponse<bool>> EditVehicle(long phId, Vehicle vehicle)
        {
            string formatUrlEditVehicle = "/Vehicles/Edit?phId={0}";
            StringBuilder urlEditVehicle = new StringBuilder();
            urlEditVehicle.AppendFormat(formatUrlEditVehicle, phId);
            // Edit posts the full vehicle to a URL shaped like those of create and delete; only
            // the path segment differs.
            return await httpRequestHelper.Post<bool>(urlEditVehicle.ToString(), vehicle);
        }
        /// <summary>
        /// Delete Vehicle
        /// </summary>
        /// <param name="vehicle">Vehicle</param>
        public async Task<APIResponse<bool>> DeleteVehicle(long phId, Vehicle vehicle)
        {
            string formatUrlDeleteVehicle = "/Vehicles/Delete?phId={0}";
            StringBuilder urlDeleteVehicle = new StringBuilder();
            urlDeleteVehicle.AppendFormat(formatUrlDeleteVehicle, phId);
            // Removal is a Post with the vehicle as the payload, not an HTTP DELETE.
            return await httpRequestHelper.Post<bool>(urlDeleteVehicle.ToString(), vehicle);
        }
        /// <summary>
        /// Find Vehicle By PH
        /// </summary>
        /// <param name="phId">PH Id</param>
        /// <param name="id">Vehicle Id</param>
        public async Task<APIResponse<Vehicle>> FindVehiclesPhById(long phId, long id)
        {
            string getVehiclePhById = "/Vehicles/vehicle/{1}?authToken={0}&phId={2}";

            StringBuilder urlGetVehiclePhById = new StringBuilder();
            // The token comes first in the argument list but lands in the query string, so token
            // "abc", id 4 and phId 9 give "/Vehicles/vehicle/4?authToken=abc&phId=9".
            urlGetVehiclePhById.AppendFormat(getVehiclePhById, this.authToken, id, phId);

            return await httpRequestHelper.Get<Vehicle>(urlGetVehiclePhById.ToString());
        }
    }
}
