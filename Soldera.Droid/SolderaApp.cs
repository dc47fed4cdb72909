using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Soldera.Droid.SQLite;
using Soldera.Models.Consulting;
using Soldera.Models.Phs;
using Soldera.Models.Requests;
using Soldera.Models.Security;
using Soldera.SA.PACSA;
using Soldera.SA.PHSA;

namespace Soldera.Droid
{
    /// <summary>
    /// The app's shared state (signed-in user, launch notification, consulting selections), its
    /// settings and the web-API calls that several screens share.
    /// </summary>
    public static class SolderaApp
    {
        // Settings: the two web APIs and the app's secret; by default this machine.
        public static string PHAPIURL = Environment.GetEnvironmentVariable("SOLDERA_PHAPIURL") ?? "http://127.0.0.1:5080";
        public static string PacAPIURL = Environment.GetEnvironmentVariable("SOLDERA_PACAPIURL") ?? "http://127.0.0.1:5080";
        public static string ServiceAppSecret = Environment.GetEnvironmentVariable("SOLDERA_SERVICE_APP_SECRET") ?? "";

        public static User currentUser;
        public static NotificationData notificationData;
        public static ConsultingProfession currentProfessionSelected;
        public static List<ConsultingProfession> currentLoadedProfessions;

        /// <summary>
        /// Loads the saved session from the local database: the signed-in user, or null.
        /// </summary>
        public static async Task LoadData(Context context)
        {
            currentUser = await new LocalDatabase().GetUser();
        }

        /// <summary>
        /// The number of answers not yet shown on the current user's questions, as text.
        /// </summary>
        public static async Task<string> GetConsultingBadge()
        {
            var consulting = new ConsultingServiceAccess(PacAPIURL) { AuthToken = ServiceAppSecret };
            var response = await consulting.FindUserQuestions(currentUser.UserId);
            if (!response.Successful)
            {
                return "0";
            }
            return response.Result.Sum(q => q.Answers?.Count(a => !a.Shown) ?? 0).ToString();
        }

        /// <summary>
        /// Fills currentLoadedProfessions with the top-level professions.
        /// </summary>
        public static async Task FindConsultingProfessionsByParents()
        {
            var consulting = new ConsultingServiceAccess(PacAPIURL) { AuthToken = ServiceAppSecret };
            var response = await consulting.FindProfessionsByParents();
            currentLoadedProfessions = response.Successful ? response.Result : new List<ConsultingProfession>();
        }

        /// <summary>
        /// The current user's messages in their first Ph, as sender or destinatary.
        /// </summary>
        public static async Task<List<Message>> GetUserMessages()
        {
            var messages = new MessagesServiceAccess(PHAPIURL) { AuthToken = ServiceAppSecret };
            var query = new MessagesPaginationQuery { Page = 1, PageSize = 100, UserId = currentUser.UserId };
            var response = await messages.FindMessages(currentUser.PhsResident.FirstOrDefault().PhId, query);
            return response.Successful ? response.Result.Results.ToList() : new List<Message>();
        }

        /// <summary>
        /// The guard requests of the current user as resident in their first Ph.
        /// </summary>
        public static async Task<List<GuardRequest>> GetResidentGuardRequests()
        {
            long phId = currentUser.PhsResident.FirstOrDefault().PhId;
            var residents = new ResidentsServiceAccess(PHAPIURL) { AuthToken = ServiceAppSecret };
            var residentResponse = await residents.FindResidents(phId, new PropertiesPaginationQuery { Page = 1, PageSize = 1, UserResident = currentUser.UserId });
            var resident = residentResponse.Successful ? residentResponse.Result.Results.FirstOrDefault() : null;
            if (resident == null)
            {
                return new List<GuardRequest>();
            }
            var guards = new GuardsServiceAccess(PHAPIURL) { AuthToken = ServiceAppSecret };
            var response = await guards.FindGuardRequests(phId, new BinnaclePaginationQuery { Page = 1, PageSize = 100, ResidentId = resident.ResidentId });
            return response.Successful ? response.Result.Results.ToList() : new List<GuardRequest>();
        }
    }
}
