/*
 * Availability entry for one squad member: an IsAble flag, a photo, a Position int, a
 * GroupPosition string and an Order int.
 */
using System;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.Coach.Data.Domain
{
    public class TeamStatus
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsAble { get; set; }
        public int Position { get; set; }
        public Photo Photo { get; set; }
        public string GroupPosition { get; set; }
        public int Order { get; set; }
    }
}
