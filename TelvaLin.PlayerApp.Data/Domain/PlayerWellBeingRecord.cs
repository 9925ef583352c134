/*
 * Holds one day's well-being answers and pain records. The full constructor turns zero scores and
 * a zero temperature into null. The empty constructor leaves every field at its default, which
 * Json.NET can use when it deserialises.
 */
using System;
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Domain;
using Newtonsoft.Json;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class PlayerWellBeingRecord
    {
        public DateTime Date;
        public TimeSpan? BedTime;
        public TimeSpan? WakeUpTime;
        public int? ReadinessToTrain;
        public int? SleepQuality;
        public int? Soreness;
        public int? Stress;
        public int? Mood;
        public int? UrineColorLevel;
        public float? Temperature;

        /// <summary>
        /// Json.NET reads and writes this list under the name PlayerPainDailyRecords.
        /// </summary>
        [JsonProperty("PlayerPainDailyRecords")]
        public List<Injury> InjuriesRecords;

        /// <summary>
        /// Date is not set here and stays default(DateTime) until assigned. Bed and wake-up times
        /// are always stored, even at midnight, because only the scores and temperature go through
        /// NullIfZero.
        /// </summary>
        public PlayerWellBeingRecord(TimeSpan bedTime, TimeSpan wakeUpTime, int? readinessToTrain,
            int? sleepQuality, int? soreness, int? stress, int? mood, int? urineColorLevel,
            float? temperature, List<Injury> records)
        {
            BedTime = bedTime;
            WakeUpTime = wakeUpTime;
            ReadinessToTrain = NullIfZero(readinessToTrain);
            SleepQuality = NullIfZero(sleepQuality);
            Soreness = NullIfZero(soreness);
            Stress = NullIfZero(stress);
            Mood = NullIfZero(mood);
            UrineColorLevel = NullIfZero(urineColorLevel);
            Temperature = NullIfZero(temperature);
            InjuriesRecords = records;
        }

        public PlayerWellBeingRecord()
        {
        }

        private int? NullIfZero(int? value)
        {
            return value == 0 ? null : value;
        }

        private float? NullIfZero(float? value)
        {
            // A temperature of 0 (or -0) becomes null, while 36.5 passes through.
            return value == 0 ? null : value;
        }
    }
}
