/*
 * BaseResponse whose Result is a public field holding a CalendarEvent list.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class CalendarEventsResponse : BaseResponse
    {
        public List<CalendarEvent> Result;
    }
}
