/*
 * Carries player position, number, notification count, session ids and dates; both lists stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace TelvaLin.Coach.Data.Domain
{
    public class PlayerInfo
    {
        public string Position;
        public int? Number;
        public int NotificationCount;
        public List<Guid> TrainingSessions;
        public List<DateTime> WelBeingDays;
    }
}
