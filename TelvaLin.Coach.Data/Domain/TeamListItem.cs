/*
 * Flat list row for a team. The optional echelon, sub-echelon, club and season are each stored as
 * a nullable id plus a name. CoachId is a string, not a Guid, and Injuries is nullable, so a
 * missing count is null rather than 0.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class TeamListItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? EchelonId { get; set; }
        public string EchelonName { get; set; }
        public Guid? SubEchelonId { get; set; }
        public string SubEchelonName { get; set; }
        public string CoachId { get; set; }
        public string CoachName { get; set; }
        public Guid? ClubId { get; set; }
        public string ClubName { get; set; }
        public Guid? SeasonId { get; set; }
        public string SeasonName { get; set; }
        public int? Injuries { get; set; }
    }
}
