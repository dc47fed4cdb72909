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
    /// PetsServiceAccess, handle request with Pets JSON Webservice
    /// </summary>
    public class PetsServiceAccess
    {
        /// <summary>
        /// AuthToken
        /// </summary>
        private string authToken;
        /// <summary>
        /// The setter stores the token already URL-encoded, so the getter returns the encoded form
        /// and the URL builders below insert it without encoding it again.
        /// </summary>
        public string AuthToken
        {
            get { return authToken; }
            // This setter uses httpRequestHelper, so it depends on a constructor having created
            // the helper before AuthToken is assigned.
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;
        /// <summary>
        /// Pets Service Access Constructor
        /// </summary>
        public PetsServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }
        /// <summary>
        /// Pets Service Access Constructor, with conf
        /// </summary>
        public PetsServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }
        /// <summary>
        /// Find Pets List
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="param">PropertiesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Pet>>> FindPets(long phId, PropertiesPaginationQuery param)
        {
            // In this format only the community id is placed in the query string; the token
            // appears only in the URL of FindPetPhById.
            string formatUrlPetList = "/Pets/Index?phId={0}";
            StringBuilder urlPets = new StringBuilder();
            urlPets.AppendFormat(formatUrlPetList, phId);
            // The paging query goes as the POST body, so paging and filters never appear in the
            // URL.
            return await httpRequestHelper.Post<PagedResponse<Pet>>(urlPets.ToString(), param);
        }
        /// <summary>
        /// Find Pet
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="PetId">Pet iD</param>
        public async Task<APIResponse<Pet>> FindPet(long phId, long PetId)
        {
            // Placeholder {1} is the pet id in the path and {0} the community id, which matches
            // the argument order phId, PetId.
            string formatUrlPet = "/Pets/Pet/{1}?phId={0}";
            StringBuilder urlPet = new StringBuilder();
            urlPet.AppendFormat(formatUrlPet, phId, PetId);
            return await httpRequestHelper.Get<Pet>(urlPet.ToString());
        }
        /// <summary>
        /// Create New Pet
        /// </summary>
        /// <param name="pet">Pet</param>
        public async Task<APIResponse<bool>> CreatePet(long phId, Pet pet)
        {
            string formatUrlCreatePet = "/Pets/Create?phId={0}";
            StringBuilder urlCreatePet = new StringBuilder();
            urlCreatePet.AppendFormat(formatUrlCreatePet, phId);
            return await httpRequestHelper.Post<bool>(urlCreatePet.ToString(), pet);
        }
        /// <summary>
        /// Edit Pet
        /// </summary>
        /// <param name="pet">Pet</param>
        public async Task<APIResponse<bool>> EditPet(long phId, Pet pet)
        {
            string formatUrlEditPet = "/Pets/Edit?phId={0}";
            StringBuilder urlEditPet = new StringBuilder();
            urlEditPet.AppendFormat(formatUrlEditPet, phId);
            return await httpRequestHelper.Post<bool>(urlEditPet.ToString(), pet);
        }
        /// <summary>
        /// Delete Pet
        /// </summary>
        /// <param name="pet">Pet</param>
        public async Task<APIResponse<bool>> DeletePet(long phId, Pet pet)
        {
            // The path is lower case here, unlike the other pet URLs; the shown code does not show
            // whether the server treats paths case-insensitively.
            string formatUrlDeletePet = "/pets/Delete?phId={0}";
            StringBuilder urlDeletePet = new StringBuilder();
            urlDeletePet.AppendFormat(formatUrlDeletePet, phId);
            // The whole Pet object is sent as the body, so the server identifies the pet from the
            // object rather than from the URL.
            return await httpRequestHelper.Post<bool>(urlDeletePet.ToString(), pet);
        }
        /// <summary>
        /// Find Pet By PH
        /// </summary>
        /// <param name="phId">PH Id</param>
        /// <param name="id">Pet Id</param>
        public async Task<APIResponse<Pet>> FindPetPhById(long phId, long id)
        {
            // Arguments are given as token, id, phId, so {1} puts the pet id in the path, for
            // example id 7 and phId 3 give "/pets/pet/7?authToken=...&phId=3".
            string getPetPhById = "/pets/pet/{1}?authToken={0}&phId={2}";

            StringBuilder urlGetPetPhById = new StringBuilder();
            // If AuthToken was never set, the field is null and AppendFormat writes an empty
            // string, leaving "authToken=" with no value.
            urlGetPetPhById.AppendFormat(getPetPhById, this.authToken, id, phId);

            return await httpRequestHelper.Get<Pet>(urlGetPetPhById.ToString());
        }
    }
}
