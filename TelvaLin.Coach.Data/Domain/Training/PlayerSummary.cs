/*
 * Player profile as read from JSON, with Newtonsoft attributes that route the two photo keys to
 * separate members. Otherwise it mirrors the Domain PlayerSummary, except that BirthCountryId is
 * nullable and holds null when the JSON value is null.
 */
using System;
using Newtonsoft.Json;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class PlayerSummary
    {
        public Guid Id { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string NickName { get; set; }
        public DateTime BirthDate { get; set; }

        /// <summary>
        /// The JSON key Photo may carry any shape, so it is stored in an object-typed member rather
        /// than the string Photo.
        /// </summary>
        [JsonProperty("Photo")] 
        public object PhotoObject { get; set; }

        /// <summary>
        /// The string Photo property is filled from the Base64Photo key, not from Photo, so code
        /// that reads Photo gets the Base64Photo value.
        /// </summary>
        [JsonProperty("Base64Photo")]
        public string Photo { get; set; }

        public int GamePositionId { get; set; }
        public string GamePositionDisplay { get; set; }

        public int PlayerStateId { get; set; }
        public string PlayerStateDisplay { get; set; }

        public bool IsResident { get; set; }

        public Guid TeamId { get; set; }
        public string Team { get; set; }

        public Guid? BirthCountryId { get; set; }
        public string SportLicense { get; set; }
        public string Echelon { get; set; }
        public Guid? EchelonId { get; set; }

        public string Club { get; set; }
        public int? SquadNumber { get; set; }

        public string NationalityFlag { get; set; }
        public string Nationality { get; set; }
        public string SecondNationalityFlag { get; set; }
        public string SecondNationality { get; set; }
        public decimal? Weight { get; set; }
        public int? Height { get; set; }
    }
}
