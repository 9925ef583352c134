// Stand-in of the apps' backend: its data. It loads data.json (dates are written there as day
// offsets from today, e.g. "D-3T18:00", and resolved at load), fills in what the records derive
// from each other, and keeps in memory what the apps save, so that a later read shows it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Domain.Health;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.PlayerApp.Data.Domain;
using CoachTrainingItem = TelvaLin.Coach.Data.Domain.TrainingItem;
using CoachTrainingSession = TelvaLin.Coach.Data.Domain.TrainingSession;
using CoachTrainingUnit = TelvaLin.Coach.Data.Domain.Training.TrainingUnit;
using PlayerTrainingSession = TelvaLin.PlayerApp.Data.Domain.TrainingSession;
using ReportPlayerSummary = TelvaLin.Coach.Data.Domain.PlayerSummary;
using TrainingPlayerSummary = TelvaLin.Coach.Data.Domain.Training.PlayerSummary;
using Notification = BELDEREN.Common.Core.Data.Models.Notification;

namespace Stubs.Server
{
    #region Records of data.json

    /// <summary>
    /// A signed-in user: the coach (TeamIds: the teams they see) or a player (PlayerId, on the
    /// team in TeamIds). The sign-in picks the account whose RedirectScheme is the app's scheme.
    /// </summary>
    public class Account
    {
        public string Id { get; set; }
        public string Kind { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string RedirectScheme { get; set; }
        public Photo Photo { get; set; }
        public List<Guid> TeamIds { get; set; }
        public Guid? PlayerId { get; set; }
        public List<Notification> Notifications { get; set; }
        public PlayerData PlayerData { get; set; }

        public bool IsCoach => Kind == "Coach";
        public bool IsPlayer => Kind == "Player";
    }

    public class NamedItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class TeamRecord
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? EchelonId { get; set; }
        public string EchelonName { get; set; }
        public string CoachId { get; set; }
        public string CoachName { get; set; }
        public Photo Crest { get; set; }
    }

    /// <summary>
    /// A squad member with their medical state (State: the Coach's PlayerStateEnum values).
    /// </summary>
    public class PlayerRecord
    {
        public Guid Id { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string NickName { get; set; }
        public DateTime BirthDate { get; set; }
        public int Position { get; set; }
        public string GroupPosition { get; set; }
        public int Order { get; set; }
        public Guid TeamId { get; set; }
        public int? SquadNumber { get; set; }
        public string Nationality { get; set; }
        public Guid CountryId { get; set; }
        public decimal? Weight { get; set; }
        public int? Height { get; set; }
        public Photo Photo { get; set; }
        public int State { get; set; }
        public bool IsAble { get; set; }
        public DateTime? AbleDate { get; set; }
        public int DaysInjured { get; set; }
        public int TimesInjured { get; set; }
    }

    /// <summary>
    /// A calendar event of one team, or of the whole club when TeamId is null.
    /// </summary>
    public class TeamCalendarEvent
    {
        public Guid? TeamId { get; set; }
        public CalendarEvent Event { get; set; }
    }

    /// <summary>
    /// An internal report with the summary figures its list row shows.
    /// </summary>
    public class InternalReportRecord
    {
        public int PlayerLevelType { get; set; }
        public int AttackingPerformance { get; set; }
        public int DefensivePerformance { get; set; }
        public InternalReport Report { get; set; }
    }

    /// <summary>
    /// A game of the club's teams, with the line of each player listed for it (planned and
    /// recorded intensity, and the player's own rating).
    /// </summary>
    public class GameRecord
    {
        public Guid Id { get; set; }
        public NextGame Game { get; set; }
        public List<TelvaLin.Coach.Data.Domain.Training.TrainingUnitPlayer> Players { get; set; } = new List<TelvaLin.Coach.Data.Domain.Training.TrainingUnitPlayer>();
    }

    public class QuestionnaireRecord
    {
        public bool IsAnswered { get; set; }
        public FeedbackQuestionnaire Questionnaire { get; set; }
    }

    /// <summary>
    /// What belongs to a player account only.
    /// </summary>
    public class PlayerData
    {
        public List<PlayerTrainingSession> MissingSessions { get; set; }
        public List<PlayerWellBeingRecord> WellBeingRecords { get; set; }
        public List<NutritionalPlan> NutritionalPlans { get; set; }
        public List<Prescription> Prescriptions { get; set; }
        public GamesStatistics GamesStatistics { get; set; }
        public TrainingStatistics TrainingStatistics { get; set; }
        public List<RehabilitationPlan> RehabilitationPlans { get; set; }
        public Dictionary<Guid, List<ExerciseFeedbackRecord>> ExerciseFeedbacks { get; set; }
        public List<QuestionnaireRecord> Questionnaires { get; set; }
        public LastUpdateHealth LastUpdateHealth { get; set; }
        public List<UpdateHealth> HealthUpdates { get; set; } = new List<UpdateHealth>();
    }

    #endregion

    /// <summary>
    /// The whole backend state. The endpoints use it one request at a time (Gate); a test may read
    /// and change it between requests.
    /// </summary>
    public class DataStore
    {
        #region Data
        public NamedItem Season { get; set; }
        public NamedItem Club { get; set; }
        public List<Account> Accounts { get; set; }
        public List<TeamRecord> Teams { get; set; }
        public List<PlayerRecord> Players { get; set; }
        public List<CoachTrainingUnit> TrainingUnits { get; set; }
        public List<CoachTrainingSession> TrainingSessions { get; set; }
        public List<GameRecord> Games { get; set; }
        public List<TeamCalendarEvent> CalendarEvents { get; set; }
        public List<TeamWelBeingDailyRecord> TeamWellBeing { get; set; }
        public List<InternalReportRecord> InternalReports { get; set; }

        [JsonIgnore]
        public DateTime Today { get; private set; }

        [JsonIgnore]
        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);
        #endregion

        #region Loading
        private static readonly Regex dayOffset = new Regex(@"^D([+-]?\d+)(?:T(\d{1,2}):(\d{2}))?$");

        /// <summary>
        /// Loads the data.json embedded in this assembly, with today as the day offsets' origin.
        /// </summary>
        public static DataStore Load()
        {
            using (var stream = typeof(DataStore).Assembly.GetManifestResourceStream("Stubs.Server.data.json"))
            using (var reader = new StreamReader(stream))
            {
                return Load(reader.ReadToEnd(), DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified));
            }
        }

        public static DataStore Load(string json, DateTime today)
        {
            var root = JObject.Parse(json);
            foreach (var value in root.DescendantsAndSelf().OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
            {
                var match = dayOffset.Match((string)value.Value);
                if (!match.Success)
                    continue;
                var date = today.AddDays(int.Parse(match.Groups[1].Value));
                if (match.Groups[2].Success)
                    date = date.AddHours(int.Parse(match.Groups[2].Value)).AddMinutes(int.Parse(match.Groups[3].Value));
                value.Value = date;
            }

            var store = root.ToObject<DataStore>();
            store.Today = today;
            store.Complete();
            return store;
        }

        /// <summary>
        /// Fills the fields that data.json leaves to be derived: names, ids of the nested records,
        /// the player summaries inside units and reports.
        /// </summary>
        private void Complete()
        {
            foreach (var unit in TrainingUnits)
            {
                var team = Team(unit.TeamId);
                unit.TeamName = team.Name;
                unit.CoachName = team.CoachName;
                unit.SeasonId = Season.Id;
                unit.TrainingUnityPlayers = unit.TrainingUnityPlayers ?? new List<TelvaLin.Coach.Data.Domain.Training.TrainingUnitPlayer>();
                unit.TrainingPhaseTypes = unit.TrainingPhaseTypes ?? new List<TelvaLin.Coach.Data.Domain.Training.TrainingUnitTrainingPhaseType>();
                for (int i = 0; i < unit.TrainingUnityPlayers.Count; i++)
                {
                    var unitPlayer = unit.TrainingUnityPlayers[i];
                    unitPlayer.Id = DerivedId(unit.Id, i);
                    unitPlayer.TrainingUnityId = unit.Id;
                    unitPlayer.Player = TrainingSummary(Player(unitPlayer.PlayerId));
                }
                for (int i = 0; i < unit.TrainingPhaseTypes.Count; i++)
                {
                    var phase = unit.TrainingPhaseTypes[i];
                    phase.Id = DerivedId(unit.Id, 100 + i);
                    phase.TrainingUnityId = unit.Id;
                    phase.SeasonId = Season.Id;
                }
            }

            foreach (var session in TrainingSessions)
            {
                session.TeamName = Team(session.TeamId).Name;
                session.HasTrainingUnit = session.TrainingUnitId != null;
                session.TotalTime = TrainingUnits.FirstOrDefault(u => u.Id == session.TrainingUnitId)?.TotalTime;
            }

            foreach (var record in TeamWellBeing)
                CompleteTeamWellBeing(record);

            foreach (var report in InternalReports.Select(r => r.Report))
            {
                report.SeasonId = Season.Id;
                report.PlayerSummary = ReportSummary(Player(report.PlayerId));
                report.PeriodicPhysicalEvaluation.Id = DerivedId(report.Id, 1);
                report.PeriodicPhysicalEvaluation.InternalTrainingEvaluationId = report.Id;
            }

            foreach (var data in Accounts.Select(a => a.PlayerData).Where(d => d != null))
            {
                foreach (var record in data.WellBeingRecords)
                    record.InjuriesRecords = record.InjuriesRecords ?? new List<Injury>();
            }
        }

        private void CompleteTeamWellBeing(TeamWelBeingDailyRecord record)
        {
            record.TeamName = Team(record.TeamId).Name;
            record.Players = record.Players ?? new List<PlayerWelBeingDailyRecord>();
            for (int i = 0; i < record.Players.Count; i++)
            {
                var entry = record.Players[i];
                var player = Player(entry.PlayerId);
                entry.Id = DerivedId(record.Id, entry.PlayerId);
                entry.TeamWelfareDailyRecordId = record.Id;
                entry.PlayerName = player.FullName;
                entry.Position = player.Position;
                entry.Photo = player.Photo;
                entry.isFirst = i == 0;
                entry.isLast = i == record.Players.Count - 1;
            }
        }

        private static Guid DerivedId(Guid parent, object n)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(parent + "/" + n)));
        }
        #endregion

        #region Look-ups and the shapes the endpoints return
        public Account Account(string id) => Accounts.FirstOrDefault(a => a.Id == id);

        public TeamRecord Team(Guid id) => Teams.First(t => t.Id == id);

        public PlayerRecord Player(Guid id) => Players.First(p => p.Id == id);

        public IEnumerable<TeamRecord> TeamsOf(Account account) => Teams.Where(t => account.TeamIds.Contains(t.Id));

        public IEnumerable<PlayerRecord> PlayersOf(Account account) => Players.Where(p => account.TeamIds.Contains(p.TeamId));

        /// <summary>
        /// The units of the player's team that list the player: the ones shared with them.
        /// </summary>
        public IEnumerable<CoachTrainingUnit> UnitsSharedWith(Account account) =>
            TrainingUnits.Where(u => account.TeamIds.Contains(u.TeamId) && u.TrainingUnityPlayers.Any(p => p.PlayerId == account.PlayerId));

        public TrainingPlayerSummary TrainingSummary(PlayerRecord player)
        {
            var team = Team(player.TeamId);
            return new TrainingPlayerSummary
            {
                Id = player.Id, FullName = player.FullName, ShortName = player.ShortName, NickName = player.NickName,
                BirthDate = player.BirthDate, PhotoObject = player.Photo, Photo = "/files/photos/" + player.Photo.Token,
                GamePositionId = player.Position, GamePositionDisplay = player.GroupPosition,
                PlayerStateId = player.State, PlayerStateDisplay = ((TelvaLin.Coach.Data.Enums.PlayerStateEnum)player.State).ToString(),
                TeamId = team.Id, Team = team.Name, BirthCountryId = player.CountryId, Echelon = team.EchelonName, EchelonId = team.EchelonId,
                Club = Club.Name, SquadNumber = player.SquadNumber, Nationality = player.Nationality, Weight = player.Weight, Height = player.Height
            };
        }

        public ReportPlayerSummary ReportSummary(PlayerRecord player)
        {
            var team = Team(player.TeamId);
            return new ReportPlayerSummary
            {
                Id = player.Id, FullName = player.FullName, ShortName = player.ShortName, NickName = player.NickName,
                BirthDate = player.BirthDate, Photo = player.Photo.Token,
                GamePositionId = player.Position, GamePositionDisplay = player.GroupPosition,
                PlayerStateId = player.State, PlayerStateDisplay = ((TelvaLin.Coach.Data.Enums.PlayerStateEnum)player.State).ToString(),
                TeamId = team.Id, Team = team.Name, BirthCountryId = player.CountryId, Echelon = team.EchelonName, EchelonId = team.EchelonId,
                Club = Club.Name, SquadNumber = player.SquadNumber, Nationality = player.Nationality, Weight = player.Weight, Height = player.Height
            };
        }

        public CoachTrainingItem TrainingItem(CoachTrainingUnit unit)
        {
            var team = Team(unit.TeamId);
            return new CoachTrainingItem
            {
                Id = unit.Id, TeamId = unit.TeamId, CoachId = team.CoachId, SeasonId = Season.Id, TeamName = team.Name,
                Date = unit.Date, WeekDay = (int)unit.Date.DayOfWeek + 1, Local = unit.Local, TrainingUnity = unit.TrainingUnityNumber,
                TotalTime = unit.TotalTime, CoachName = team.CoachName, SeasonName = Season.Name
            };
        }

        public TeamListItem TeamListItem(TeamRecord team)
        {
            return new TeamListItem
            {
                Id = team.Id, Name = team.Name, EchelonId = team.EchelonId, EchelonName = team.EchelonName,
                CoachId = team.CoachId, CoachName = team.CoachName, ClubId = Club.Id, ClubName = Club.Name,
                SeasonId = Season.Id, SeasonName = Season.Name, Injuries = Players.Count(p => p.TeamId == team.Id && !p.IsAble)
            };
        }

        public TeamStatusPlayer TeamStatusPlayer(PlayerRecord player)
        {
            return new TeamStatusPlayer
            {
                Id = player.Id, Name = player.FullName, IsAble = player.IsAble, AbleDate = player.AbleDate,
                DaysInjured = player.DaysInjured, TimesInjured = player.TimesInjured, Position = player.Position,
                Photo = player.Photo, State = player.State, GroupPosition = player.GroupPosition, Order = player.Order
            };
        }

        /// <summary>
        /// The dashboard's intensities of one day: the mean over the player's lines of that day's
        /// shared units and games (null where no line has the value).
        /// </summary>
        public IntensityStatistic IntensityStatistic(Account account, DateTime day)
        {
            var lines = UnitsSharedWith(account).Where(u => u.Date.Date == day).SelectMany(u => u.TrainingUnityPlayers)
                .Concat(Games.Where(g => g.Game.Date.Date == day).SelectMany(g => g.Players))
                .Where(p => p.PlayerId == account.PlayerId).ToList();
            return new IntensityStatistic
            {
                Date = day, ExpectedIntensity = lines.Average(p => p.ExpectedIntensity),
                AutoEvalIntensity = lines.Average(p => p.AutoEvalIntensity), Intensity = lines.Average(p => p.Intensity)
            };
        }

        /// <summary>
        /// The dashboard's well-being of one day: the mean of the answers of that day's record.
        /// </summary>
        public WellbeingStatistic WellbeingStatistic(Account account, DateTime day)
        {
            var record = account.PlayerData.WellBeingRecords.FirstOrDefault(r => r.Date.Date == day);
            return new WellbeingStatistic
            {
                Date = day,
                Value = record == null ? null : new[] { record.ReadinessToTrain, record.SleepQuality, record.Soreness, record.Stress, record.Mood, record.UrineColorLevel }.Average()
            };
        }

        public PhysicalPlayer PhysicalPlayer(PlayerRecord player)
        {
            var reports = InternalReports.Where(r => r.Report.PlayerId == player.Id).ToList();
            return new PhysicalPlayer
            {
                BirthDate = player.BirthDate, CountryId = player.CountryId, CountryName = player.Nationality,
                FullName = player.FullName, PlayerId = player.Id, NumberOfReports = reports.Count,
                LastInternalReportDate = reports.Count > 0 ? reports.Max(r => r.Report.CreationDate) : (DateTime?)null,
                TeamId = player.TeamId, TeamName = Team(player.TeamId).Name, IsArchived = false, Photo = player.Photo
            };
        }

        public PhysicalPlayerReport PhysicalPlayerReport(InternalReportRecord record)
        {
            return new PhysicalPlayerReport
            {
                Id = record.Report.Id, CreationDate = record.Report.CreationDate, PlayerLevelType = record.PlayerLevelType,
                AttackingPerformance = record.AttackingPerformance, DefensivePerformance = record.DefensivePerformance,
                SeasonId = record.Report.SeasonId, PlayerId = record.Report.PlayerId
            };
        }
        #endregion

        #region What the apps save
        /// <summary>
        /// The coach's attendance and intensity per player (POST Training/UpdatePlayerIntensity, the
        /// whole unit): copies each posted player's absence type and intensity onto the stored unit.
        /// False when the unit is unknown or a value is out of range.
        /// </summary>
        public bool UpdatePlayerIntensity(CoachTrainingUnit posted)
        {
            var unit = TrainingUnits.FirstOrDefault(u => u.Id == posted.Id);
            if (unit == null || posted.TrainingUnityPlayers == null)
                return false;
            if (posted.TrainingUnityPlayers.Any(p => p.Intensity is < 1 or > 10 || p.AusenceType is < 1 or > 7))
                return false;

            foreach (var postedPlayer in posted.TrainingUnityPlayers)
            {
                var stored = unit.TrainingUnityPlayers.FirstOrDefault(p => p.PlayerId == postedPlayer.PlayerId);
                if (stored == null)
                    continue;
                stored.Intensity = postedPlayer.Intensity;
                stored.AusenceType = postedPlayer.AusenceType;
            }
            return true;
        }

        /// <summary>
        /// POST TrainingEvaluation/UpdatePhysicalEvaluation: the evaluation and the observations of
        /// a stored report. Null when the report is unknown.
        /// </summary>
        public InternalReport UpdatePhysicalEvaluation(InternalReport posted)
        {
            var report = InternalReports.Select(r => r.Report).FirstOrDefault(r => r.Id == posted.Id);
            if (report == null || posted.PeriodicPhysicalEvaluation == null)
                return null;

            posted.PeriodicPhysicalEvaluation.Id = report.PeriodicPhysicalEvaluation.Id;
            posted.PeriodicPhysicalEvaluation.InternalTrainingEvaluationId = report.Id;
            report.PeriodicPhysicalEvaluation = posted.PeriodicPhysicalEvaluation;
            report.Observations = posted.Observations;
            return report;
        }

        /// <summary>
        /// POST Training/UpdateIntensity: the player's own rating of a session or game. It leaves
        /// the list of sessions to rate; the unit's or game's player line gets it as its
        /// self-evaluated intensity.
        /// </summary>
        public bool UpdateIntensity(Account account, Guid id, int? intensity, bool isGame)
        {
            var sessions = account.PlayerData.MissingSessions;
            var session = sessions.FirstOrDefault(s => s.Id == id && s.IsGame == isGame);
            if (session == null || intensity is null or < 1 or > 10)
                return false;

            sessions.Remove(session);
            var lines = isGame ? Games.FirstOrDefault(g => g.Id == id)?.Players : TrainingUnits.FirstOrDefault(u => u.Id == id)?.TrainingUnityPlayers;
            var unitPlayer = lines?.FirstOrDefault(p => p.PlayerId == account.PlayerId);
            if (unitPlayer != null)
                unitPlayer.AutoEvalIntensity = intensity;
            return true;
        }

        /// <summary>
        /// POST WelBeing/CreateOrUpdate?date=: the player's record of that day, replacing one of
        /// the same day; the coach's team record of that day shows the answers too.
        /// </summary>
        public PlayerWellBeingRecord SaveWellBeing(Account account, DateTime date, PlayerWellBeingRecord record)
        {
            record.Date = date.Date;
            record.InjuriesRecords = record.InjuriesRecords ?? new List<Injury>();
            var records = account.PlayerData.WellBeingRecords;
            records.RemoveAll(r => r.Date.Date == date.Date);
            records.Add(record);

            var player = Player(account.PlayerId.Value);
            var teamRecord = TeamWellBeing.FirstOrDefault(r => r.TeamId == player.TeamId && r.Date.Date == date.Date);
            if (teamRecord == null)
            {
                teamRecord = new TeamWelBeingDailyRecord { Id = Guid.NewGuid(), TeamId = player.TeamId, Date = date.Date, Players = new List<PlayerWelBeingDailyRecord>() };
                TeamWellBeing.Add(teamRecord);
            }
            var entries = teamRecord.Players.Where(p => p.PlayerId != player.Id).ToList();
            entries.Add(new PlayerWelBeingDailyRecord
            {
                PlayerId = player.Id, BedTime = record.BedTime, WakeUpTime = record.WakeUpTime, ReadinessToTrain = record.ReadinessToTrain,
                SleepQuality = record.SleepQuality, Soreness = record.Soreness, Stress = record.Stress, Mood = record.Mood,
                UrineColorLevel = record.UrineColorLevel
            });
            teamRecord.Players = entries;
            CompleteTeamWellBeing(teamRecord);
            return record;
        }

        /// <summary>
        /// POST Recovery/CreateOrUpdate: a feedback of the record's exercise, replacing one of the
        /// same day. Null when no plan of the player has that exercise.
        /// </summary>
        public ExerciseFeedbackRecord SaveExerciseFeedback(Account account, ExerciseFeedbackRecord record)
        {
            var data = account.PlayerData;
            if (!data.RehabilitationPlans.Any(p => p.Exercises.Any(e => e.Id == record.ExerciseId)))
                return null;

            if (!data.ExerciseFeedbacks.TryGetValue(record.ExerciseId, out var records))
                data.ExerciseFeedbacks[record.ExerciseId] = records = new List<ExerciseFeedbackRecord>();
            records.RemoveAll(r => r.Date.Date == record.Date.Date);
            records.Add(record);
            return record;
        }

        /// <summary>
        /// POST FeedbackQuestionnaire/SavePlayerFeedbackQuestionnaire: the answers of the
        /// questionnaire of that id and start day; it is then answered (done).
        /// </summary>
        public bool SaveQuestionnaire(Account account, FeedbackQuestionnaire posted)
        {
            var record = account.PlayerData.Questionnaires.FirstOrDefault(q =>
                q.Questionnaire.QuestionnaireId == posted.QuestionnaireId && q.Questionnaire.StartDateTime.Date == posted.StartDateTime.Date);
            if (record == null)
                return false;

            foreach (var question in record.Questionnaire.Questions)
            {
                var answer = posted.Questions?.FirstOrDefault(q => q.QuestionId == question.QuestionId);
                if (answer == null)
                    continue;
                question.Answer = answer.Answer;
                question.Observations = answer.Observations;
            }
            record.IsAnswered = true;
            return true;
        }

        /// <summary>
        /// POST WelBeing/CreatePlayerHealth: keeps the device's readings; the last update is the
        /// end of the period they cover.
        /// </summary>
        public void SaveHealth(Account account, UpdateHealth update)
        {
            var data = account.PlayerData;
            data.HealthUpdates.Add(update);
            data.LastUpdateHealth = new LastUpdateHealth
            {
                AlreadyUpdated = true,
                LastUpdateDate = update.EndDate != default ? update.EndDate : DateTime.UtcNow
            };
        }

        /// <summary>
        /// Removes the dashboard training sessions of the account's teams (the "no training
        /// sessions" case of the coach's dashboard).
        /// </summary>
        public void RemoveTrainingSessions(string accountId)
        {
            var account = Account(accountId);
            TrainingSessions.RemoveAll(s => account.TeamIds.Contains(s.TeamId));
        }
        #endregion
    }
}
