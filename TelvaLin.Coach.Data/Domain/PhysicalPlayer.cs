/*
 * Lists a player for physical reporting with identity, team, country, photo, archive flag and
 * report statistics. BirthDate and LastInternalReportDate are nullable, so a missing date is null
 * instead of DateTime.MinValue.
 */
using System;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.Coach.Data.Domain
{
    public class PhysicalPlayer
    {
        public DateTime? BirthDate { get; set; }
        public Guid CountryId { get; set; }
        public string CountryName { get; set; }
        public string FullName { get; set; }
        public Guid PlayerId { get; set; }
        public DateTime? LastInternalReportDate { get; set; }
        public int NumberOfReports { get; set; }
        public Guid TeamId { get; set; }
        public string TeamName { get; set; }
        public bool IsArchived { get; set; }
        public Photo Photo { get; set; }
    }
}
