/*
 * Wraps a list of calendar events as Result on top of BaseResponse.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class CalendarEventsResponse : BaseResponse
    {
        public List<CalendarEvent> Result;
    }
}
