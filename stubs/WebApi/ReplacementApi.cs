// Replacement of the real web APIs (PHAPIURL and PacAPIURL), which cannot be had here: the routes
// that the service-access clients of Soldera.SA call, served from the in-memory Store. No token is
// checked (sign-in services are not rebuilt) and no mail is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Soldera.Models.Consulting;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.ReplacementApi
{
    public static class ReplacementApi
    {
        /// <summary>
        /// Builds the server listening on url (port 0 picks a free one: read app.Urls after
        /// StartAsync), with the data of dataFile.
        /// </summary>
        public static WebApplication Build(string dataFile, string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            new Routes(app, Store.Load(dataFile)).Map();
            return app;
        }

        private sealed class Routes
        {
            private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            private readonly WebApplication app;
            private readonly Store store;
            private readonly object gate = new object();

            private readonly Table<Property> properties = new Table<Property>
            {
                Rows = ph => ph.Properties,
                Key = p => p.PropertyId.ToString(),
                NewKey = Table<Property>.NextLong(p => p.PropertyId, (p, id) => p.PropertyId = id),
                PropertyIds = p => new[] { p.PropertyId }
            };
            private readonly Table<Resident> residents = new Table<Resident>
            {
                Rows = ph => ph.Residents,
                Key = r => r.ResidentId.ToString(),
                NewKey = Table<Resident>.NextLong(r => r.ResidentId, (r, id) => r.ResidentId = id),
                PropertyIds = r => Ids(r.Property),
                IsUser = (r, userId) => r.User != null && r.User.UserId == userId
            };

            public Routes(WebApplication app, Store store)
            {
                this.app = app;
                this.store = store;
            }

            public void Map()
            {
                Records("Properties", "Property", properties, true, false, p => Ok(p.PropertyId));
                Records("Residents", "Resident", residents, true, true, r => Ok(true));
                Records("Vehicles", "Vehicle", new Table<Vehicle>
                {
                    Rows = ph => ph.Vehicles,
                    Key = v => v.VehicleId.ToString(),
                    NewKey = Table<Vehicle>.NextLong(v => v.VehicleId, (v, id) => v.VehicleId = id),
                    PropertyIds = v => Ids(v.property)
                }, true, true, v => Ok(true));
                Records("Pets", "Pet", new Table<Pet>
                {
                    Rows = ph => ph.Pets,
                    Key = p => p.PetId.ToString(),
                    NewKey = Table<Pet>.NextLong(p => p.PetId, (p, id) => p.PetId = id),
                    PropertyIds = p => Ids(p.property)
                }, true, true, p => Ok(true));
                Records("Storages", "Storage", new Table<Storage>
                {
                    Rows = ph => ph.Storages,
                    Key = s => s.StorageId.ToString(),
                    NewKey = Table<Storage>.NextLong(s => s.StorageId, (s, id) => s.StorageId = id),
                    PropertyIds = s => Ids(s.property)
                }, true, true, s => Ok(true));
                var additionalServices = new Table<AdditionalService>
                {
                    Rows = ph => ph.AdditionalServices,
                    Key = a => a.AdditionalServiceId.ToString(),
                    NewKey = Table<AdditionalService>.NextLong(a => a.AdditionalServiceId, (a, id) => a.AdditionalServiceId = id),
                    PropertyIds = a => (a.properties ?? new List<Property>()).SelectMany(Ids)
                };
                Records("AdditionalServices", "AdditionalService", additionalServices, true, true, null);
                Records("Documents", "Document", new Table<Document>
                {
                    Rows = ph => ph.Documents,
                    Key = d => d.DocumentId.ToString(),
                    NewKey = (rows, d) => d.DocumentId = Guid.NewGuid()
                }, false, true, d => Ok(true));
                Records("Guards", "Guard", new Table<Guard>
                {
                    Rows = ph => ph.Guards,
                    Key = g => g.GuardId.ToString(),
                    NewKey = Table<Guard>.NextLong(g => g.GuardId, (g, id) => g.GuardId = id)
                }, false, false, g => Ok(true));

                // The new service is linked to the property with the given code.
                Post<AdditionalService>("/AdditionalServices/Create", (ctx, service) => WithPh(ctx, ph =>
                {
                    var property = ph.Properties.Find(p => p.Code == (string)ctx.Request.Query["propertyCode"]);
                    if (property == null)
                    {
                        return Fail("Unknown propertyCode");
                    }
                    service.properties = new List<Property> { Reference(property) };
                    additionalServices.NewKey(ph.AdditionalServices, service);
                    ph.AdditionalServices.Add(service);
                    return Ok(true);
                }));

                MapGuardRequests();
                MapProperties();

                Post<MessagesPaginationQuery>("/Messages/Index", (ctx, q) => WithPh(ctx, ph =>
                {
                    IEnumerable<Message> rows = ph.Messages;
                    if (q.UserId != null)
                    {
                        rows = rows.Where(m => (m.FromUser != null && m.FromUser.UserId == q.UserId)
                            || (m.MessageDestinataries ?? new MessageDestinatary[0]).Any(d => d.User != null && d.User.UserId == q.UserId));
                    }
                    if (q.PropertyId != null)
                    {
                        rows = rows.Where(m => (m.MessageDestinataries ?? new MessageDestinatary[0]).Any(d => d.Property != null && d.Property.PropertyId == q.PropertyId));
                    }
                    return Ok(Page(rows, q.Page, q.PageSize, q.Filter, q.ReturnTotal));
                }));

                Get("/Users/User/{id}", ctx =>
                {
                    var user = store.Users.Find(u => u.UserId.ToString() == (string)ctx.Request.RouteValues["id"]);
                    return user == null ? Fail("Unknown user") : Ok(user);
                });

                Get("/Consulting/ProfessionsByParents", ctx => Ok(store.Professions));
                Get("/Consulting/UserQuestions", ctx =>
                {
                    var userId = Long(ctx, "userId");
                    if (!store.Users.Any(u => u.UserId == userId))
                    {
                        return Fail("Unknown user");
                    }
                    return Ok(store.Questions.Where(q => q.User != null && q.User.UserId == userId).ToList());
                });
                Post<ConsultingQuestion>("/Consulting/CreateQuestion", (ctx, question) =>
                {
                    question.QuestionId = Guid.NewGuid();
                    store.Questions.Add(question);
                    return Ok(true);
                });
            }

            /// <summary>
            /// Index (a POST with paging and filters when paged, else a GET of the whole list),
            /// find by id, Create (when createReply is given: it makes the answer), Edit, and
            /// Delete when asked for.
            /// </summary>
            private void Records<T>(string name, string single, Table<T> table, bool paged, bool delete, Func<T, object> createReply)
            {
                if (paged)
                {
                    Post<PropertiesPaginationQuery>("/" + name + "/Index", (ctx, q) => WithPh(ctx, ph => Ok(Page(Filter(ph, table, q), q.Page, q.PageSize, q.Filter, q.ReturnTotal))));
                }
                else
                {
                    Get("/" + name + "/Index", ctx => WithPh(ctx, ph => Ok(table.Rows(ph))));
                }
                Get("/" + name + "/" + single + "/{id}", ctx => WithPh(ctx, ph =>
                {
                    var rows = table.Rows(ph);
                    int i = table.IndexOf(rows, (string)ctx.Request.RouteValues["id"]);
                    return i < 0 ? Fail("Unknown id") : Ok(rows[i]);
                }));
                if (createReply != null)
                {
                    Post<T>("/" + name + "/Create", (ctx, row) => WithPh(ctx, ph =>
                    {
                        table.NewKey(table.Rows(ph), row);
                        table.Rows(ph).Add(row);
                        return createReply(row);
                    }));
                }
                Post<T>("/" + name + "/Edit", (ctx, row) => WithPh(ctx, ph =>
                {
                    var rows = table.Rows(ph);
                    int i = table.IndexOf(rows, table.Key(row));
                    if (i < 0)
                    {
                        return Fail("Unknown id");
                    }
                    rows[i] = row;
                    return Ok(true);
                }));
                if (delete)
                {
                    Post<T>("/" + name + "/Delete", (ctx, row) => WithPh(ctx, ph =>
                    {
                        var rows = table.Rows(ph);
                        int i = table.IndexOf(rows, table.Key(row));
                        if (i < 0)
                        {
                            return Fail("Unknown id");
                        }
                        rows.RemoveAt(i);
                        return Ok(true);
                    }));
                }
            }

            /// <summary>
            /// PropertyId: records of that property; UserResident / UserOwner: records of the
            /// properties where that user is a resident / an owner (for Residents, UserResident
            /// means the residents that are that user).
            /// </summary>
            private static IEnumerable<T> Filter<T>(PhData ph, Table<T> table, PropertiesPaginationQuery q)
            {
                IEnumerable<T> rows = table.Rows(ph);
                if (q.PropertyId != null)
                {
                    rows = rows.Where(r => table.PropertyIds(r).Contains(q.PropertyId.Value));
                }
                if (q.UserResident != null)
                {
                    var ids = ph.PropertiesOfUser(q.UserResident.Value, false);
                    rows = table.IsUser != null
                        ? rows.Where(r => table.IsUser(r, q.UserResident.Value))
                        : rows.Where(r => table.PropertyIds(r).Any(ids.Contains));
                }
                if (q.UserOwner != null)
                {
                    var ids = ph.PropertiesOfUser(q.UserOwner.Value, true);
                    rows = rows.Where(r => table.PropertyIds(r).Any(ids.Contains));
                }
                return rows;
            }

            private void MapGuardRequests()
            {
                Get("/Guards/ChangeGuards", ctx => WithPh(ctx, ph =>
                {
                    var newGuard = ph.Guards.Find(g => g.GuardId == Long(ctx, "newGuardId"));
                    var currentGuard = ph.Guards.Find(g => g.GuardId == Long(ctx, "currentGuardId"));
                    if (newGuard == null || currentGuard == null)
                    {
                        return Fail("Unknown guard");
                    }
                    currentGuard.LoggedIn = false;
                    newGuard.LoggedIn = true;
                    return Ok(true);
                }));
                Post<GuardRequest>("/Guards/CreateGuardRequest", (ctx, request) => WithPh(ctx, ph =>
                {
                    request.GuardRequestId = Guid.NewGuid();
                    request.State = GuardRequestStates.Sent;
                    request.DateRequest = DateTime.Now;
                    ph.GuardRequests.Add(request);
                    return Ok(request);
                }));
                Post<BinnaclePaginationQuery>("/Guards/GuardRequests", (ctx, q) => WithPh(ctx, ph =>
                {
                    IEnumerable<GuardRequest> rows = ph.GuardRequests;
                    if (q.GuardId != null)
                    {
                        rows = rows.Where(r => r.Guard != null && r.Guard.GuardId == q.GuardId);
                    }
                    if (q.ResidentId != null)
                    {
                        rows = rows.Where(r => new[] { r.Resident1, r.ResponseResident }.Concat(r.Residents ?? new Resident[0])
                            .Any(x => x != null && x.ResidentId == q.ResidentId));
                    }
                    if (q.ReturnOnlyUnDelivered)
                    {
                        rows = rows.Where(r => r.State != GuardRequestStates.Delivered);
                    }
                    return Ok(Page(rows, q.Page, q.PageSize, q.Filter, q.ReturnTotal));
                }));
                Get("/Guards/GuardRequest/{id}", ctx => WithPh(ctx, ph =>
                {
                    var request = FindRequest(ph, (string)ctx.Request.RouteValues["id"]);
                    return request == null ? Fail("Unknown id") : Ok(request);
                }));
                // The state comes by its enum name; URL is the answer's file.
                Get("/Guards/SetGuardRequestState", ctx => WithPh(ctx, ph =>
                {
                    var request = FindRequest(ph, ctx.Request.Query["guardRequestId"]);
                    GuardRequestStates state;
                    if (request == null || !Enum.TryParse((string)ctx.Request.Query["state"], true, out state) || !Enum.IsDefined(typeof(GuardRequestStates), state))
                    {
                        return Fail("Unknown guardRequestId or state");
                    }
                    request.State = state;
                    request.FileResponse = ctx.Request.Query["URL"];
                    return Ok(true);
                }));
                // Keeps the decoded file in memory under a new name made from the given one.
                Post<FileModel>("/Guards/SetAWS", (ctx, file) => WithPh(ctx, ph =>
                {
                    byte[] bytes;
                    try
                    {
                        bytes = Convert.FromBase64String(file.Data ?? "");
                    }
                    catch (FormatException)
                    {
                        return Fail("Data is not base64");
                    }
                    string name = file.Name + "-" + Guid.NewGuid().ToString("N");
                    ph.Files[name] = bytes;
                    return Ok(name);
                }));
            }

            private void MapProperties()
            {
                Get("/Properties/GroupNames", ctx => WithPh(ctx, ph =>
                    Ok(ph.Properties.Select(p => p.GroupName).Where(n => n != null).Distinct().ToList())));
                // The user's resident record of the property becomes its owner, or a new one is made.
                Get("/Properties/SetOwnerUser", ctx => WithPh(ctx, ph =>
                {
                    var property = ph.Properties.Find(p => p.Code == (string)ctx.Request.Query["code"]);
                    var user = store.Users.Find(u => u.UserId == Long(ctx, "userId"));
                    if (property == null || user == null)
                    {
                        return Fail("Unknown code or userId");
                    }
                    var resident = ph.Residents.Find(r => r.User != null && r.User.UserId == user.UserId
                        && r.Property != null && r.Property.PropertyId == property.PropertyId);
                    if (resident == null)
                    {
                        resident = new Resident { Name = user.Name, Surname = user.Surname, User = user, Property = Reference(property) };
                        residents.NewKey(ph.Residents, resident);
                        ph.Residents.Add(resident);
                    }
                    resident.IsOwner = true;
                    return Ok(true);
                }));
                // The invitation is kept; no mail is sent (a mail server is not rebuilt).
                Get("/Properties/SendOwnerInvitation", ctx => WithPh(ctx, ph =>
                {
                    var propertyId = Long(ctx, "propertyId");
                    if (!ph.Properties.Any(p => p.PropertyId == propertyId))
                    {
                        return Fail("Unknown propertyId");
                    }
                    bool isOwner;
                    bool.TryParse(ctx.Request.Query["IsOwner"], out isOwner);
                    ph.Invitations.Add(new Invitation { PropertyId = propertyId.Value, Email = ctx.Request.Query["email"], ResidentId = Long(ctx, "ResidentId"), IsOwner = isOwner });
                    return Ok(true);
                }));
            }

            private static GuardRequest FindRequest(PhData ph, string id)
            {
                Guid guid;
                return Guid.TryParse(id, out guid) ? ph.GuardRequests.Find(r => r.GuardRequestId == guid) : null;
            }

            private static PagedResponse<T> Page<T>(IEnumerable<T> rows, int page, int pageSize, string filter, bool returnTotal)
            {
                var list = rows.ToList();
                return new PagedResponse<T>
                {
                    Page = page,
                    PageSize = pageSize,
                    Filter = filter,
                    Total = returnTotal ? list.Count : 0,
                    Results = pageSize <= 0 ? list : list.Skip((Math.Max(page, 1) - 1) * pageSize).Take(pageSize).ToList()
                };
            }

            private static IEnumerable<long> Ids(Property property)
            {
                return property == null ? new long[0] : new[] { property.PropertyId };
            }

            private static Property Reference(Property property)
            {
                return new Property { PropertyId = property.PropertyId, Code = property.Code, Name = property.Name, GroupName = property.GroupName, PropertyType = property.PropertyType };
            }

            private static long? Long(HttpContext ctx, string name)
            {
                long value;
                return long.TryParse(ctx.Request.Query[name], out value) ? value : (long?)null;
            }

            private object WithPh(HttpContext ctx, Func<PhData, object> handle)
            {
                var phId = Long(ctx, "phId");
                PhData ph;
                return phId != null && store.Phs.TryGetValue(phId.Value, out ph) ? handle(ph) : Fail("Unknown phId");
            }

            private static object Ok<T>(T result)
            {
                return new APIResponse<T>(true, string.Empty, (int)APICodes.Successful, result);
            }

            private static object Fail(string message)
            {
                return new APIResponse<object>(false, message, (int)APICodes.ParametersError, null);
            }

            private IResult Reply(Func<object> handle)
            {
                lock (gate)
                {
                    return Results.Text(JsonConvert.SerializeObject(handle(), settings), "application/json");
                }
            }

            private void Get(string pattern, Func<HttpContext, object> handle)
            {
                app.MapGet(pattern, (HttpContext ctx) => Reply(() => handle(ctx)));
            }

            private void Post<TBody>(string pattern, Func<HttpContext, TBody, object> handle)
            {
                app.MapPost(pattern, async (HttpContext ctx) =>
                {
                    string json = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                    TBody body;
                    try
                    {
                        body = JsonConvert.DeserializeObject<TBody>(json);
                    }
                    catch (JsonException ex)
                    {
                        return Reply(() => Fail(ex.Message));
                    }
                    return body == null ? Reply(() => Fail("No body")) : Reply(() => handle(ctx, body));
                });
            }
        }
    }
}
