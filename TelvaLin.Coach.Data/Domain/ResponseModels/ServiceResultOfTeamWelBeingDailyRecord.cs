/*
 * BaseResponse carrying one team's daily wellbeing record, with its player entries, as Result.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class ServiceResultOfTeamWelBeingDailyRecord : BaseResponse
    {
        public TeamWelBeingDailyRecord Result { get; set; }
    }
}
