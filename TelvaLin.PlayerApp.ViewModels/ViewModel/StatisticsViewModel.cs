/*
 * Loads a player's game and training statistics from the player data service and turns them into
 * label/value rows and radar chart points for the statistics screen. LoadDataAsync runs the base
 * load, then the games loader, then the training loader, one after the other. Each loader fills
 * local lists from the response, using localized labels from the player language manager, and only
 * then hands them to the bound collections. Missing numbers show as "-" in the text rows and as 0
 * in the radar chart.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class StatisticsViewModel : BaseViewModel
    {
        /// <summary>
        /// Ball-related game rows, filled in this order: goals, assists, touches, passes.
        /// </summary>
        private FastObservableCollection<SportScienceItem> _gamesBallList;
        public FastObservableCollection<SportScienceItem> GamesBallList
        {
            get => _gamesBallList;
            set => Set(() => GamesBallList, ref _gamesBallList, value);
        }

        /// <summary>
        /// Action rows: minutes played, shots on target, duels won, ball losses.
        /// </summary>
        private FastObservableCollection<SportScienceItem> _gamesActionList;
        public FastObservableCollection<SportScienceItem> GamesActionList
        {
            get => _gamesActionList;
            set => Set(() => GamesActionList, ref _gamesActionList, value);
        }

        /// <summary>
        /// Discipline rows: fouls committed, fouls suffered, yellow cards, red cards.
        /// </summary>
        private FastObservableCollection<SportScienceItem> _gamesFaultList;
        public FastObservableCollection<SportScienceItem> GamesFaultList
        {
            get => _gamesFaultList;
            set => Set(() => GamesFaultList, ref _gamesFaultList, value);
        }

        /// <summary>
        /// Six training rows: average intensity, total trainings, distance, heart rate, highest
        /// speed and average speed, some with a unit suffix.
        /// </summary>
        private FastObservableCollection<SportScienceItem> _trainingItemsList;
        public FastObservableCollection<SportScienceItem> TrainingItemsList
        {
            get => _trainingItemsList;
            set => Set(() => TrainingItemsList, ref _trainingItemsList, value);
        }

        /// <summary>
        /// Radar chart points. This is a plain List that does not report added items, so the
        /// training loader assigns a new list through the setter.
        /// </summary>
        private List<RadarChartItem> _trainingRadarChartList;
        public List<RadarChartItem> TrainingRadarChartList
        {
            get => _trainingRadarChartList;
            set => Set(() => TrainingRadarChartList, ref _trainingRadarChartList, value);
        }

        private readonly IPlayerDataService dataServicePlayer;
        /// <summary>
        /// Supplies the localized label text for every row and radar point built here.
        /// </summary>
        private readonly LanguageManager<PlayerLanguage> languageManagerPlayer;

        public StatisticsViewModel(
            IPlayerDataService dataServicePlayer,
            LanguageManager<PlayerLanguage> languageManagerPlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService, 
            IDialogService dialogService, 
            LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(
                navigationService, 
                subscriptionsManager, 
                dataService, 
                dialogService, 
                languageManager
            )
        {
            this.dataServicePlayer = dataServicePlayer;
            this.languageManagerPlayer = languageManagerPlayer;
            // The collections exist from construction on, so bindings and the later Reset calls
            // find an instance even before any load.
            GamesBallList = new FastObservableCollection<SportScienceItem>();
            GamesActionList = new FastObservableCollection<SportScienceItem>();
            GamesFaultList = new FastObservableCollection<SportScienceItem>();
            TrainingItemsList = new FastObservableCollection<SportScienceItem>();
            TrainingRadarChartList = new List<RadarChartItem>();
        }

        /// <summary>
        /// The two loaders are awaited one after the other, so the training request starts only
        /// after the game rows have been set.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            await GamesLoadDataAsync();
            await TrainingLoadDataAsync();
        }

        private async Task GamesLoadDataAsync()
        {
            // IsLoading goes false at the end of this method and back to true when
            // TrainingLoadDataAsync starts.
            IsLoading = true;

            // Rows are collected here first so the bound collections are touched once, after all
            // twelve values are known.
            var auxGamesBallList = new List<SportScienceItem>();
            var auxGamesActionList = new List<SportScienceItem>();
            var auxGamesFaultList = new List<SportScienceItem>();

            var gamesStatisticsResponse = await dataServicePlayer.GetGamesStatistics();

            // The null-conditional guards against a null response or data before
            // CheckServiceResponse inspects the payload.
            if (gamesStatisticsResponse?.Data != null && CheckServiceResponse(gamesStatisticsResponse.Data))
            {
                // Both the transport result and the payload's own Success flag must be true.
                // Otherwise the local lists stay empty.
                if (gamesStatisticsResponse.WasSuccessful && gamesStatisticsResponse.Data.Success)
                {
                    // A null count becomes "-", and a count of 3 becomes "3".
                    var item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Goals, ValueIntNotNull(gamesStatisticsResponse.Data.Result.Goals));
                    auxGamesBallList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Assists, ValueIntNotNull(gamesStatisticsResponse.Data.Result.Assists));
                    auxGamesBallList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Touches, ValueIntNotNull(gamesStatisticsResponse.Data.Result.Touches));
                    auxGamesBallList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Passes, ValueIntNotNull(gamesStatisticsResponse.Data.Result.Passes));
                    auxGamesBallList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Minutes, ValueIntNotNull(gamesStatisticsResponse.Data.Result.MinutesPlayed));
                    auxGamesActionList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.AttemptsOnTarget, ValueIntNotNull(gamesStatisticsResponse.Data.Result.ShotsOnTarget));
                    auxGamesActionList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.EarnedDuels, ValueIntNotNull(gamesStatisticsResponse.Data.Result.DuelsWon));
                    auxGamesActionList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.BallLosses, ValueIntNotNull(gamesStatisticsResponse.Data.Result.BallLosses));
                    auxGamesActionList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.Faults, ValueIntNotNull(gamesStatisticsResponse.Data.Result.Fouls));
                    auxGamesFaultList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.FoulsSuffered, ValueIntNotNull(gamesStatisticsResponse.Data.Result.FoulsSuffered));
                    auxGamesFaultList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.YellowCards, ValueIntNotNull(gamesStatisticsResponse.Data.Result.YellowCard));
                    auxGamesFaultList.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.RedCards, ValueIntNotNull(gamesStatisticsResponse.Data.Result.RedCard));
                    auxGamesFaultList.Add(item);
                }
            }

            // Reset runs even when the checks failed, and in that case it receives the empty local
            // lists.
            GamesBallList.Reset(auxGamesBallList);
            GamesActionList.Reset(auxGamesActionList);
            GamesFaultList.Reset(auxGamesFaultList);

            IsLoading = false;
        }


        private async Task TrainingLoadDataAsync()
        {
            // Set again because the games loader has just cleared it.
            IsLoading = true;

            var auxTraining = new List<SportScienceItem>();
            var radarList = new List<RadarChartItem>();

            var trainingStatisticsResponse = await dataServicePlayer.GetTrainingStatistics();

            // Same guard pattern as the games loader: both the transport flag and the payload flag
            // must be true.
            if (trainingStatisticsResponse?.Data != null && CheckServiceResponse(trainingStatisticsResponse.Data))
            {
                if (trainingStatisticsResponse.WasSuccessful && trainingStatisticsResponse.Data.Success)
                {
                    // Average intensity is shown with one decimal, so 6.25 becomes "6.3" and null
                    // becomes "-".
                    var item = new SportScienceItem(languageManagerPlayer.Language.SportScience.AverageIntensity, ValueDoubleNotNull(trainingStatisticsResponse.Data.Result.AverageIntensity));
                    auxTraining.Add(item);

                    // Total trainings is a whole count, so it uses the integer formatter.
                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.TotalTrainings, ValueIntNotNull(trainingStatisticsResponse.Data.Result.TotalTrainings));
                    auxTraining.Add(item);

                    // The raw distance is divided by 1000 before formatting with the "km" suffix,
                    // so 8460 becomes 8.46 and is shown as "8.5". A null distance stays null
                    // through the division and shows "-".
                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.DistanceTraveled, ValueDoubleNotNull(trainingStatisticsResponse.Data.Result.DistanceTraveled / 1000), "km");
                    auxTraining.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.HeartRate, ValueDoubleNotNull(trainingStatisticsResponse.Data.Result.HeartRate), "bpm");
                    auxTraining.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.HighestSpeed, ValueDoubleNotNull(trainingStatisticsResponse.Data.Result.HighestSpeed), "kmh");
                    auxTraining.Add(item);

                    item = new SportScienceItem(languageManagerPlayer.Language.SportScience.AverageSpeed, ValueDoubleNotNull(trainingStatisticsResponse.Data.Result.AverageSpeed), "kmh");
                    auxTraining.Add(item);
                    
                    // Radar points need numbers, so a missing value is drawn as 0 rather than
                    // shown as "-".
                    radarList.Add(new RadarChartItem(languageManagerPlayer.Language.SportScience.Impulsion, trainingStatisticsResponse.Data.Result.VerticalImpulsion ?? 0));
                    radarList.Add(new RadarChartItem(languageManagerPlayer.Language.SportScience.Speed, trainingStatisticsResponse.Data.Result.AngularTraverseSpeed ?? 0));
                    radarList.Add(new RadarChartItem(languageManagerPlayer.Language.SportScience.Physical, trainingStatisticsResponse.Data.Result.PhysicalAptitude ?? 0));
                    radarList.Add(new RadarChartItem(languageManagerPlayer.Language.SportScience.Strength, trainingStatisticsResponse.Data.Result.SpontaneousStrength ?? 0));
                    radarList.Add(new RadarChartItem(languageManagerPlayer.Language.SportScience.Power, trainingStatisticsResponse.Data.Result.Power ?? 0));
                }
            }

            TrainingItemsList.Reset(auxTraining);
            // Assigning a new list gives the setter a different instance, which is how the chart
            // learns of the new points.
            TrainingRadarChartList = new List<RadarChartItem>(radarList);

            IsLoading = false;
        }

        /// <summary>
        /// Turns an optional count into display text, with "-" standing in for a missing value.
        /// </summary>
        private string ValueIntNotNull(int? value)
        {
            if (value != null) return value.ToString();
            
            return "-";
        }

        private string ValueDoubleNotNull(double? value)
        {
            // The N1 format gives one decimal place with group separators in the current culture,
            // so 1234.56 becomes "1,234.6" in an English culture.
            if (value != null) return string.Format("{0:N1}", value);

            return "-";
        }
    }
}
