/*
 * Wraps one GamesStatistics object, whose counts may each be null, as Result.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class GamesStatisticsResponse : BaseResponse
    {
        public GamesStatistics Result;
    }
}
