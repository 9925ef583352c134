/*
 * Lists a session or game on a date; Intensity starts at -1 instead of null.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class TrainingSession
    {
        public DateTime Date;
        public string TeamName;
        public Guid Id;
        public bool IsGame;
        public int? Intensity = -1;
    }
}
