/*
 * Runs each Soldera.SA service-access client against the replacement server. Each test starts its
 * own server from a Store serialized to JSON, holding that test's PhData under phId 1 together
 * with users 1 and 2. Most tests run create, find, paged or filtered index, edit and delete, and
 * check each expected id or list against Homes and the rows the test adds. Received uses a bare
 * loopback server that only records one query value, to check what a client puts in the URL when
 * the value has awkward characters. The last test points a client at a port where nothing listens
 * and expects an error reply rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Soldera.Models.Consulting;
using Soldera.Models.Phs;
using Soldera.Models.Requests;
using Soldera.Models.Security;
using Soldera.ReplacementApi;
using Soldera.SA.PACSA;
using Soldera.SA.PHSA;
using Xunit;

namespace Soldera.Tests.Api
{
    /// <summary>
    /// Each client of Soldera.SA against the replacement server, started with the test's own data.
    /// Ph 1 has properties 1 (user 1 owner), 2 (user 2 resident) and 3 (user 2 owner).
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// Builds a bare property reference that carries only its id, which is all the replacement
        /// server's property filters compare.
        /// </summary>
        private static Property P(long id, string code = null)
        {
            return new Property { PropertyId = id, Code = code };
        }

        private static User U(long id)
        {
            return new User { UserId = id, Name = "Usuario " + id, RolesId = "5" };
        }

        /// <summary>
        /// Returns a fresh graph on each call, so no test sees another's changes. Property 4 (C-1)
        /// has no group and no resident until a test adds one. Resident 4 has no User, so user
        /// filters never match it.
        /// </summary>
        private static PhData Homes()
        {
            return new PhData
            {
                Properties = new List<Property>
                {
                    new Property { PropertyId = 1, Code = "A-101", GroupName = "Torre A" },
                    new Property { PropertyId = 2, Code = "B-202", GroupName = "Torre B" },
                    new Property { PropertyId = 3, Code = "B-203", GroupName = "Torre B" },
                    new Property { PropertyId = 4, Code = "C-1" }
                },
                Residents = new List<Resident>
                {
                    new Resident { ResidentId = 1, Name = "Ana", User = U(1), Property = P(1), IsOwner = true },
                    new Resident { ResidentId = 2, Name = "Beto", User = U(2), Property = P(2) },
                    new Resident { ResidentId = 3, Name = "Beto", User = U(2), Property = P(3), IsOwner = true },
                    new Resident { ResidentId = 4, Name = "Rosa", Property = P(1), IsMaid = true }
                }
            };
        }

        /// <summary>
        /// Users are set here even when a store is passed, replacing any it had. The ph goes under
        /// key 1, which is the phId every call below passes. The server gets the whole store as
        /// JSON text.
        /// </summary>
        private static Task<TestServer> Start(PhData ph, Store store = null)
        {
            store = store ?? new Store();
            store.Users = new List<User> { U(1), U(2) };
            store.Phs[1] = ph;
            return TestServer.StartAsync(JsonConvert.SerializeObject(store));
        }

        /// <summary>One query value as a bare loopback server receives it from a client's call.</summary>
        private static async Task<string> Received(string name, Func<string, Task> call)
        {
            string value = null;
            var app = WebApplication.Create();
            // Port 0 lets the system pick a free port; the real address is only known from
            // app.Urls after StartAsync.
            app.Urls.Add("http://127.0.0.1:0");
            // Every request gets the same successful reply, so the client's call completes
            // whatever route it used. value holds the query parameter as ASP.NET Core decodes it,
            // so any missing encoding by the client shows up as a changed string.
            app.Run(context =>
            {
                value = context.Request.Query[name];
                return context.Response.WriteAsync("{\"ResponseCode\":1,\"Result\":true}");
            });
            await app.StartAsync();
            await call(app.Urls.First());
            // Disposing stops the server and frees its port before the value is returned.
            await app.DisposeAsync();
            return value;
        }

        [Fact]
        public async Task Properties()
        {
            await using var server = await Start(Homes());
            var api = new PropertyServiceAccess(server.Url) { AuthToken = "clave secreta" };

            // Homes holds properties 1 to 4, and the test expects the new one to get 5, one past
            // the highest.
            long id = (await api.CreateProperty(1, new Property { Code = "D-9", GroupName = "Torre D" })).Result;
            Assert.Equal(5, id);
            var created = (await api.FindPropertyPhById(1, id)).Result;
            created.Name = "Local D-9";
            Assert.True((await api.EditProperty(1, created)).Result);
            Assert.Equal("Local D-9", (await api.FindPropertyPhById(1, id)).Result.Name);
            // Group names come back in list order with duplicates and nulls dropped: Torre B
            // appears once for properties 2 and 3, C-1 adds nothing, and the new D-9 adds Torre D.
            Assert.Equal(new[] { "Torre A", "Torre B", "Torre D" }, (await api.FindGroupNames(1)).Result);

            // PageSize 0 makes the server return the whole filtered list. Total is filled only
            // because ReturnTotal is set. User 2 is a resident of properties 2 and 3 through
            // residents 2 and 3.
            var page = (await api.FindProperties(1, new PropertiesPaginationQuery { Page = 1, PageSize = 0, ReturnTotal = true, UserResident = 2 })).Result;
            Assert.Equal(new long[] { 2, 3 }, page.Results.Select(p => p.PropertyId));
            Assert.Equal(2, page.Total);

            // user 2 already lives in B-202 and becomes its owner; user 1 gets a new resident of C-1
            Assert.True((await api.SetOwnerUser(1, 2, "B-202")).Result);
            Assert.True((await api.SetOwnerUser(1, 1, "C-1")).Result);
            // After the two SetOwnerUser calls, user 2 owns property 2 through resident 2 (now an
            // owner) and property 3 through resident 3. User 1 owns property 1 and property 4,
            // through the resident record made for C-1.
            var owned = (await api.FindProperties(1, new PropertiesPaginationQuery { UserOwner = 2 })).Result;
            Assert.Equal(new long[] { 2, 3 }, owned.Results.Select(p => p.PropertyId));
            var ownedByAna = (await api.FindProperties(1, new PropertiesPaginationQuery { UserOwner = 1 })).Result;
            Assert.Equal(new long[] { 1, 4 }, ownedByAna.Results.Select(p => p.PropertyId));

            // The ResidentId is null here; the server keeps the invitation even though Long gives
            // null for a missing value.
            Assert.True((await api.SendOwnerInvitation(1, 4, "nuevo@correo.co", null, true)).Result);
            // The client must encode these values. A raw + would arrive as a space, a raw space
            // can break the URL, and a raw & would cut the value and start a new parameter. Each
            // value has to come back unchanged.
            Assert.Equal("ana+casa@correo.co", await Received("email", url => new PropertyServiceAccess(url).SendOwnerInvitation(1, 4, "ana+casa@correo.co", null, true)));
            Assert.Equal("B 2&3", await Received("code", url => new PropertyServiceAccess(url).SetOwnerUser(1, 2, "B 2&3")));
            Assert.Equal("B 2&3", await Received("propertyCode", url => new AdditionalServicesServiceAccess(url).CreateAdditionalService(1, new AdditionalService(), "B 2&3")));
            // Property 99 does not exist, so the server answers with Successful false and
            // ParametersError rather than an HTTP error.
            var unknown = await api.SendOwnerInvitation(1, 99, "nuevo@correo.co", null, true);
            Assert.False(unknown.Successful);
            Assert.Equal((int)APICodes.ParametersError, unknown.ResponseCode);
            // phId 99 is not in the store, so WithPh fails before any filtering.
            Assert.False((await api.FindProperties(99, new PropertiesPaginationQuery())).Successful);
        }

        [Fact]
        public async Task Residents()
        {
            await using var server = await Start(Homes());
            var api = new ResidentsServiceAccess(server.Url);

            // Residents 1 to 4 exist, so Tomás is expected as resident 5, the id used by every
            // call below.
            Assert.True((await api.CreateResident(1, new Resident { Name = "Tomás", Age = 10, Property = P(2) })).Result);
            // The Residents table checks the resident's own User, so only residents 2 and 3 match
            // user 2. Tomás lives in property 2 but has no User, so he is left out.
            var page = (await api.FindResidents(1, new PropertiesPaginationQuery { Page = 1, PageSize = 10, UserResident = 2 })).Result;
            Assert.Equal(new long[] { 2, 3 }, page.Results.Select(r => r.ResidentId));
            var tomas = (await api.FindResident(1, 5)).Result;
            Assert.Equal("Tomás", tomas.Name);
            tomas.Age = 11;
            Assert.True((await api.EditResident(1, tomas)).Result);
            Assert.Equal(11, (await api.FindResidentPhById(1, 5)).Result.Age);
            Assert.True((await api.DeleteResident(1, tomas)).Result);
            Assert.False((await api.FindResident(1, 5)).Successful);
            // A second delete of the same resident finds no row and fails, so delete is not
            // idempotent here.
            Assert.False((await api.DeleteResident(1, tomas)).Successful);
        }

        [Fact]
        public async Task Vehicles()
        {
            var ph = Homes();
            ph.Vehicles.Add(new Vehicle { VehicleId = 1, Plates = "AAA111", property = P(1) });
            ph.Vehicles.Add(new Vehicle { VehicleId = 2, Plates = "BBB222", property = P(2) });
            await using var server = await Start(ph);
            var api = new VehicleServiceAccess(server.Url);

            Assert.True((await api.CreateVehicle(1, new Vehicle { Plates = "CCC333", vehicleTypes = VehicleTypes.Moto, property = P(1) })).Result);
            // Vehicles 1 and the new CCC333 (id 3) belong to property 1, so Total is 2. Page 2
            // with PageSize 1 skips (2 - 1) * 1 = 1 row and takes the next, which is CCC333.
            var page = (await api.FindVehicles(1, new PropertiesPaginationQuery { Page = 2, PageSize = 1, ReturnTotal = true, PropertyId = 1 })).Result;
            Assert.Equal(2, page.Total);
            var moto = page.Results.Single();
            Assert.Equal("CCC333", moto.Plates);
            Assert.Equal(VehicleTypes.Moto, (await api.FindVehicle(1, moto.VehicleId)).Result.vehicleTypes);
            moto.Color = "Negra";
            Assert.True((await api.EditVehicle(1, moto)).Result);
            Assert.Equal("Negra", (await api.FindVehiclesPhById(1, moto.VehicleId)).Result.Color);
            Assert.True((await api.DeleteVehicle(1, moto)).Result);
            Assert.False((await api.FindVehicle(1, moto.VehicleId)).Successful);
        }

        [Fact]
        public async Task Pets()
        {
            var ph = Homes();
            ph.Pets.Add(new Pet { PetId = 1, Name = "Max", property = P(1) });
            await using var server = await Start(ph);
            var api = new PetsServiceAccess(server.Url);

            Assert.True((await api.CreatePet(1, new Pet { Name = "Luna", PetType = PetTypes.Cat, property = P(2) })).Result);
            // Pets have no user check, so UserResident 2 keeps pets of properties 2 and 3. Max is
            // in property 1, so only Luna is left, and she is pet 2 after Max's 1.
            var luna = (await api.FindPets(1, new PropertiesPaginationQuery { UserResident = 2 })).Result.Results.Single();
            Assert.Equal(2, luna.PetId);
            Assert.Equal(PetTypes.Cat, (await api.FindPet(1, 2)).Result.PetType);
            luna.Breed = "Siamés";
            Assert.True((await api.EditPet(1, luna)).Result);
            Assert.Equal("Siamés", (await api.FindPetPhById(1, 2)).Result.Breed);
            Assert.True((await api.DeletePet(1, luna)).Result);
            Assert.False((await api.FindPetPhById(1, 2)).Successful);
        }

        [Fact]
        public async Task Storages()
        {
            var ph = Homes();
            ph.Storages.Add(new Storage { StorageId = 1, Code = "D-1", property = P(2) });
            await using var server = await Start(ph);
            var api = new StorageServiceAccess(server.Url);

            Assert.True((await api.CreateStorage(1, new Storage { Code = "D-2", property = P(3) })).Result);
            // User 2 owns only property 3, through resident 3. D-1 is in property 2, where user 2
            // is a resident but not an owner, so only D-2 matches.
            var storage = (await api.FindStorages(1, new PropertiesPaginationQuery { UserOwner = 2 })).Result.Results.Single();
            Assert.Equal("D-2", (await api.FindStorage(1, storage.StorageId)).Result.Code);
            storage.Size = "2 m2";
            Assert.True((await api.EditStorage(1, storage)).Result);
            Assert.Equal("2 m2", (await api.FindStoragePhById(1, storage.StorageId)).Result.Size);
            Assert.True((await api.DeleteStorage(1, storage)).Result);
            Assert.False((await api.FindStorage(1, storage.StorageId)).Successful);
        }

        [Fact]
        public async Task AdditionalServices()
        {
            await using var server = await Start(Homes());
            var api = new AdditionalServicesServiceAccess(server.Url);

            var service = new AdditionalService { Company = CompanyType.Claro, AdditionalServicesType = AdditionalServicesTypes.Internet };
            // Create looks the property up by its code and links the service to a copy of it, so
            // B-203 becomes property 3. The same object sent again with an unknown code is
            // rejected.
            Assert.True((await api.CreateAdditionalService(1, service, "B-203")).Result);
            Assert.False((await api.CreateAdditionalService(1, service, "Z-0")).Successful);
            // The service is found through its properties list, which holds only property 3.
            var stored = (await api.FindAdditionalServices(1, new PropertiesPaginationQuery { PropertyId = 3 })).Result.Results.Single();
            Assert.Equal(3, (await api.FindAdditionalService(1, stored.AdditionalServiceId)).Result.properties.Single().PropertyId);
            stored.Company = CompanyType.TigoUne;
            Assert.True((await api.EditAdditionalService(1, stored)).Result);
            Assert.Equal(CompanyType.TigoUne, (await api.FindAdditionalServicePhById(1, stored.AdditionalServiceId)).Result.Company);
            Assert.True((await api.DeleteAdditionalService(1, stored)).Result);
            Assert.False((await api.FindAdditionalService(1, stored.AdditionalServiceId)).Successful);
        }

        [Fact]
        public async Task Documents()
        {
            await using var server = await Start(Homes());
            var api = new DocumentsServiceAccess(server.Url);

            // Documents are not paged, so FindDocuments gets the whole list from a GET. Their ids
            // are new Guids, not numbers.
            Assert.True((await api.CreateDocument(1, new Document { Name = "Reglamento" })).Result);
            var document = (await api.FindDocuments(1)).Result.Single();
            Assert.NotEqual(Guid.Empty, document.DocumentId);
            Assert.Equal("Reglamento", (await api.FindDocument(1, document.DocumentId)).Result.Name);
            document.IsPublic = true;
            Assert.True((await api.EditDocument(1, document)).Result);
            Assert.True((await api.FindDocumentPhById(1, document.DocumentId)).Result.IsPublic);
            Assert.True((await api.DeleteDocument(1, document)).Result);
            Assert.False((await api.FindDocument(1, document.DocumentId)).Successful);
        }

        [Fact]
        public async Task Guards()
        {
            var ph = Homes();
            // Carlos is guard 1 and logged in. The delivered request ties guard 1 to resident 2
            // through Resident1.
            ph.Guards.Add(new Guard { GuardId = 1, Name = "Carlos", LoggedIn = true });
            var delivered = new GuardRequest { GuardRequestId = Guid.NewGuid(), Guard = new Guard { GuardId = 1 }, Resident1 = new Resident { ResidentId = 2 }, State = GuardRequestStates.Delivered };
            ph.GuardRequests.Add(delivered);
            await using var server = await Start(ph);
            var api = new GuardsServiceAccess(server.Url);

            // Luis becomes guard 2. Guards have no delete route and no paging.
            Assert.True((await api.CreateGuard(1, new Guard { Name = "Luis" })).Result);
            var luis = (await api.FindGuard(1, 2)).Result;
            luis.Pin = "0567";
            Assert.True((await api.EditGuard(1, luis)).Result);
            // Guard 2 is the new guard and guard 1 the current one. In list order Carlos is then
            // logged out and Luis logged in, which the next line checks.
            Assert.True((await api.ChangeGuards(1, 2, 1)).Result);
            Assert.Equal(new[] { false, true }, (await api.FindGuards(1)).Result.Select(g => g.LoggedIn));
            Assert.Equal("0567", (await api.FindGuard(1, 2)).Result.Pin);

            // The server replaces the state New with Sent, gives the request a new Guid and
            // returns the stored request.
            var sent = (await api.CreateGuardRequest(1, new GuardRequest { Guard = luis, Residents = new[] { new Resident { ResidentId = 2 } }, State = GuardRequestStates.New })).Result;
            Assert.Equal(GuardRequestStates.Sent, sent.State);
            Assert.NotEqual(Guid.Empty, sent.GuardRequestId);
            // Resident 2 is in both requests: in Resident1 of the delivered one and in Residents
            // of the new one.
            Assert.Equal(2, (await api.FindGuardRequests(1, new BinnaclePaginationQuery { ResidentId = 2, ReturnTotal = true })).Result.Total);
            // The new request belongs to Luis (guard 2), so guard 1 has only the delivered one.
            // ReturnOnlyUnDelivered keeps only the new one.
            Assert.Equal(delivered.GuardRequestId, (await api.FindGuardRequests(1, new BinnaclePaginationQuery { GuardId = 1 })).Result.Results.Single().GuardRequestId);
            Assert.Equal(sent.GuardRequestId, (await api.FindGuardRequests(1, new BinnaclePaginationQuery { ReturnOnlyUnDelivered = true })).Result.Results.Single().GuardRequestId);

            // The file URL carries its own ? and &, so it must be encoded as one query value to be
            // stored whole in FileResponse.
            Assert.True((await api.SetGuardRequestState(1, sent.GuardRequestId, GuardRequestStates.PreselectedAccepted, "audios/respuesta.mp3?v=2&tipo=voz")).Result);
            var answered = (await api.FindGuardRequest(1, sent.GuardRequestId)).Result;
            Assert.Equal(GuardRequestStates.PreselectedAccepted, answered.State);
            Assert.Equal("audios/respuesta.mp3?v=2&tipo=voz", answered.FileResponse);

            // The server names each stored file from the name sent by the client plus a new Guid.
            // The test expects that name to begin with audioTest, and two uploads never share a
            // name.
            string first = (await api.SetAWS(1, new byte[] { 1, 2, 3 })).Result;
            string second = (await api.SetAWS(1, new byte[] { 4 })).Result;
            Assert.StartsWith("audioTest", first);
            Assert.NotEqual(first, second);
        }

        [Fact]
        public async Task Messages()
        {
            var ph = Homes();
            ph.Messages.Add(new Message { Subject = "De Ana", FromUser = U(1), MessageDestinataries = new[] { new MessageDestinatary { User = U(2), Property = P(2) } } });
            ph.Messages.Add(new Message { Subject = "Para Ana", FromUser = U(2), MessageDestinataries = new[] { new MessageDestinatary { User = U(1), Property = P(1) } } });
            ph.Messages.Add(new Message { Subject = "Otro", FromUser = U(2), MessageDestinataries = new MessageDestinatary[0] });
            await using var server = await Start(ph);
            var api = new MessagesServiceAccess(server.Url);

            // User 1 sent De Ana and is the addressee of Para Ana. Otro is from user 2 and has no
            // addressees, so it is left out.
            var mine = (await api.FindMessages(1, new MessagesPaginationQuery { Page = 1, PageSize = 10, UserId = 1 })).Result;
            Assert.Equal(new[] { "De Ana", "Para Ana" }, mine.Results.Select(m => m.Subject));
            // Only Para Ana has an addressee in property 1. De Ana goes to property 2.
            var toProperty = (await api.FindMessages(1, new MessagesPaginationQuery { PropertyId = 1 })).Result;
            Assert.Equal("Para Ana", toProperty.Results.Single().Subject);
        }

        [Fact]
        public async Task Security()
        {
            await using var server = await Start(Homes());
            // The replacement server never reads the token, so these calls succeed or fail only on
            // the user id.
            var api = new SecurityServiceAccess(server.Url) { AuthToken = "a&b" };

            Assert.Equal("Usuario 2", (await api.FindUserById(2)).Result.Name);
            Assert.False((await api.FindUserById(9)).Successful);
        }

        [Fact]
        public async Task Consulting()
        {
            var law = new ConsultingProfession { ConsultingProfessionId = 1, Name = "Derecho", Consultants = new List<User> { U(2) } };
            law.Children = new List<ConsultingProfession> { new ConsultingProfession { ConsultingProfessionId = 11, Consultants = new List<User> { U(2) } } };
            // The initializer adds law to the store's Professions; Start then sets the users.
            await using var server = await Start(Homes(), new Store { Professions = { law } });
            var api = new ConsultingServiceAccess(server.Url);

            var professions = (await api.FindProfessionsByParents()).Result;
            // law and its one child each list U(2); the expected total of 2 counts both lists.
            Assert.Equal(2, professions.Single().TotalConsultants);
            // Questions are kept in the store, not in a ph, so these calls pass no phId.
            Assert.True((await api.CreateQuestion(new ConsultingQuestion { User = U(1), Question = "¿Cuánto cuesta?", ConsultingProfession = law })).Result);
            Assert.True((await api.CreateQuestion(new ConsultingQuestion { User = U(2), Question = "¿Y yo?" })).Result);
            // Only the question of user 1 comes back; the one from user 2 is filtered out.
            var question = (await api.FindUserQuestions(1)).Result.Single();
            Assert.Equal("¿Cuánto cuesta?", question.Question);
            Assert.NotEqual(Guid.Empty, question.QuestionId);
        }

        [Fact]
        public async Task NoServerGivesRequestError()
        {
            // The listener takes a free port and is stopped at once, so nothing listens there and
            // the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The helper is expected to turn the failed connection into a reply with RequestError,
            // not to throw.
            var reply = await new HttpRequestHelper("http://127.0.0.1:" + port).Get<bool>("/Guards/Index?phId=1");
            Assert.False(reply.Successful);
            Assert.Equal((int)APICodes.RequestError, reply.ResponseCode);
        }
    }
}
