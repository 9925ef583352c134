/*
 * Wraps one PlayerInfo, itself made of public fields, as Result.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class PlayerInfoResponse : BaseResponse
    {
        public PlayerInfo Result;
    }
}
