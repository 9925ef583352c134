/*
 * Wraps a List of Prescription entries as the Result property on top of BaseResponse.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class ServiceResultOfListOfPrescription : BaseResponse
    {
        public List<Prescription> Result { get; set; }
    }
}
