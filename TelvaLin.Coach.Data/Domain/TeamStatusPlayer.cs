/*
 * Has the same members as TeamStatus plus injury data: a nullable AbleDate, DaysInjured and
 * TimesInjured counts, and an integer State. No inheritance links the two classes, so a field
 * added to one is not added to the other.
 */
using System;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.Coach.Data.Domain
{
    public class TeamStatusPlayer
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsAble { get; set; }
        public DateTime? AbleDate { get; set; }
        public int DaysInjured { get; set; }
        public int TimesInjured { get; set; }

        public int Position { get; set; }
        public Photo Photo { get; set; }
        public int State { get; set; }
        public string GroupPosition { get; set; }
        public int Order { get; set; }
    }
}
