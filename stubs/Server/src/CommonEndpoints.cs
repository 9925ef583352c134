// Stand-in of the apps' backend: the calls both apps share (teams, user info, notifications, file
// and scheme images) and the helpers every endpoint uses: JSON with Newtonsoft (the apps' classes
// use public fields and [JsonProperty]), query values, and the PagedRequest rules (filters,
// sorting, paging).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Enums;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels.GeneralModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using UserInfo = BELDEREN.Common.Core.Data.Models.UserInfo;

namespace Stubs.Server
{
    public static class CommonEndpoints
    {
        /// <summary>
        /// A blank (transparent) 1×1 PNG: the placeholder of every stored file and scheme image.
        /// </summary>
        private static readonly byte[] blankPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0xDA, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0xE9, 0xFA, 0xDC, 0xD8, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82
        };

        public static void Map(WebApplication app, DataStore store)
        {
            app.MapGet("/api/Common/GetTeams", (HttpContext context) =>
                Api.Ok(new TeamsResponse
                {
                    Result = store.TeamsOf(Api.AccountOf(context)).Select(t => new Team { Id = t.Id, Value = t.Name }).ToList()
                }));

            // The AccountModifier of each app: the middleware lets only that app's account in.
            foreach (string accountModifier in new[] { "Coach", "Player" })
            {
                app.MapGet($"/api/{accountModifier}/Info/Get", (HttpContext context) =>
                {
                    var account = Api.AccountOf(context);
                    return Api.Ok(new ServiceResultOfUserInfo
                    {
                        Result = new UserInfo { FirstName = account.FirstName, Photo = account.Photo, NotificationCount = account.Notifications.Count }
                    });
                });

                app.MapGet($"/api/{accountModifier}/Notifications/Get", (HttpContext context) =>
                    Api.Ok(new NotificationsResponse { Result = Api.AccountOf(context).Notifications.OrderByDescending(n => n.Date).ToList() }));

                app.MapGet($"/api/{accountModifier}/Training/GetScheme", Image);
            }

            app.MapGet("/api/Files/Get", Image);
        }

        private static IResult Image(HttpContext context)
        {
            if (string.IsNullOrWhiteSpace(context.Request.Query["fileToken"]))
                return Results.NotFound();
            return Results.Bytes(blankPng, "image/png");
        }
    }

    /// <summary>
    /// Helpers of the endpoints.
    /// </summary>
    public static class Api
    {
        #region Responses
        public static IResult Json(object value, int status = StatusCodes.Status200OK)
        {
            return Results.Content(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, status);
        }

        public static IResult Ok<T>(T response) where T : BaseResponse
        {
            response.Success = true;
            return Json(response);
        }

        /// <summary>
        /// The response class with Success = false, e.g. for an unknown id (404) or a request that
        /// cannot be served (400).
        /// </summary>
        public static IResult Fail<T>(int status = StatusCodes.Status400BadRequest) where T : BaseResponse, new()
        {
            return Json(new T { Success = false }, status);
        }
        #endregion

        #region Requests
        public static Account AccountOf(HttpContext context)
        {
            return (Account)context.Items[typeof(Account)];
        }

        /// <summary>
        /// The JSON body as T (Newtonsoft); default when it is missing or malformed.
        /// </summary>
        public static async Task<T> ReadBodyAsync<T>(HttpContext context)
        {
            using (var reader = new StreamReader(context.Request.Body))
            {
                string body = await reader.ReadToEndAsync();
                try
                {
                    return JsonConvert.DeserializeObject<T>(body);
                }
                catch (JsonException)
                {
                    return default;
                }
            }
        }

        public static bool TryGuid(HttpContext context, string name, out Guid value)
        {
            return Guid.TryParse(context.Request.Query[name], out value);
        }

        /// <summary>
        /// A query date as the data services send it (yyyy-MM-dd).
        /// </summary>
        public static bool TryDate(HttpContext context, string name, out DateTime value)
        {
            return DateTime.TryParseExact(context.Request.Query[name], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }

        /// <summary>
        /// startDate and endDate, both days included.
        /// </summary>
        public static bool TryRange(HttpContext context, out DateTime start, out DateTime end)
        {
            end = default;
            return TryDate(context, "startDate", out start) & TryDate(context, "endDate", out end) && start <= end;
        }

        public static bool InRange(DateTime date, DateTime start, DateTime end)
        {
            return date.Date >= start && date.Date <= end;
        }
        #endregion

        #region PagedRequest
        /// <summary>
        /// One page of the rows that pass every filter, sorted by SortField in SortOrder. Filters name
        /// a member of T: GreaterThanOrEqual / LessThan compare with the value in the member's type
        /// (a date as yyyy-MM-dd), In matches one of a comma-joined list, Contains matches a part of
        /// the text, ignoring case. Null when the request names an unknown member or a value that
        /// does not parse, or asks for no page.
        /// </summary>
        public static PagedModelResponse<T> Page<T>(IEnumerable<T> rows, PagedRequest request)
        {
            if (request == null || request.Page < 1 || request.PageSize < 1)
                return null;

            foreach (var filter in request.Filters ?? new List<FilterModel>())
            {
                var member = Member(typeof(T), filter.Name, out var memberType);
                var test = member == null ? null : Test(filter, memberType);
                if (test == null)
                    return null;
                rows = rows.Where(row => test(member(row)));
            }

            if (!string.IsNullOrEmpty(request.SortField))
            {
                var member = Member(typeof(T), request.SortField, out _);
                bool descending = request.SortOrder == "Descending";
                if (member == null || !(descending || request.SortOrder == "Ascending" || request.SortOrder == null))
                    return null;
                var comparer = Comparer<object>.Create(CompareValues);
                rows = descending ? rows.OrderByDescending(row => member(row), comparer) : rows.OrderBy(row => member(row), comparer);
            }

            var all = rows.ToList();
            long pageSize = request.PageSize;
            long skip = (request.Page - 1) * pageSize;
            return new PagedModelResponse<T>
            {
                Success = true,
                Result = new PagedModel<T>
                {
                    TotalPages = (int)((all.Count + pageSize - 1) / pageSize),
                    Rows = all.Skip((int)Math.Min(skip, int.MaxValue)).Take(request.PageSize).ToList()
                }
            };
        }

        private static Func<object, object> Member(Type type, string name, out Type memberType)
        {
            memberType = null;
            if (string.IsNullOrEmpty(name))
                return null;
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var property = type.GetProperty(name, flags);
            if (property != null)
            {
                memberType = property.PropertyType;
                return property.GetValue;
            }
            var field = type.GetField(name, flags);
            if (field != null)
            {
                memberType = field.FieldType;
                return field.GetValue;
            }
            return null;
        }

        private static Func<object, bool> Test(FilterModel filter, Type memberType)
        {
            string value = filter.Value ?? string.Empty;
            switch (filter.Operator)
            {
                case FilterOperators.Contains:
                    return v => v != null && v.ToString().IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterOperators.In:
                    var items = value.Split(',').Select(s => s.Trim()).ToList();
                    return v => v != null && items.Contains(v.ToString(), StringComparer.OrdinalIgnoreCase);
                case FilterOperators.GreaterThanOrEqual:
                case FilterOperators.LessThan:
                    object bound;
                    try
                    {
                        bound = Convert.ChangeType(value, Nullable.GetUnderlyingType(memberType) ?? memberType, CultureInfo.InvariantCulture);
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                    {
                        return null;
                    }
                    bool atLeast = filter.Operator == FilterOperators.GreaterThanOrEqual;
                    return v => v != null && (CompareValues(v, bound) >= 0) == atLeast;
                default:
                    return null;
            }
        }

        private static int CompareValues(object a, object b)
        {
            if (a is string textA && b is string textB)
                return string.Compare(textA, textB, StringComparison.OrdinalIgnoreCase);
            return Comparer<object>.Default.Compare(a, b);
        }
        #endregion
    }
}
