/*
 * Carries a player's profile: identity, names, birth date, a photo string, team, club, echelon,
 * nationalities and body measures. Game position and player state are each stored as an id plus
 * display text. Nothing here links an id to its display text, so whoever fills one must keep the
 * other in step. The Training namespace has a class with the same name whose JSON mapping splits
 * the photo into two members.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class PlayerSummary
    {
        public Guid Id { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string NickName { get; set; }
        public DateTime BirthDate { get; set; }
        public string Photo { get; set; }

        public int GamePositionId { get; set; }
        public string GamePositionDisplay { get; set; }

        public int PlayerStateId { get; set; }
        public string PlayerStateDisplay { get; set; }

        public bool IsResident { get; set; }

        public Guid TeamId { get; set; }
        public string Team { get; set; }

        public Guid BirthCountryId { get; set; }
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
