/*
 * Holds player details, notification count, session ids and dates as public fields rather than
 * properties.
 */
using System;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.Data.Domain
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
