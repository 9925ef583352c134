/*
 * Holds one training unit's player list and sends per-player feedback back to the coach data
 * service. LoadData must be called with a TrainingUnit before UpdatePlayerPlayerAsync, because the
 * update works on that stored unit. The update copies valid intensity and absence values onto the
 * given player and sends the whole unit through UpdatePlayerIntensity. On success it reloads
 * Players from the same unit; any failed response shows the server-connection error dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain.Coach;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Data.Enums;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
namespace TelvaLin.Coach.Core.ViewModel
{
    /// <inheritdoc />
    /// <summary>
    ///     Defines the <see cref="TrainingDetailPlayerViewModel" />
    /// </summary>
    public class TrainingDetailPlayerViewModel : BaseViewModel
    {
        #region Data

        #region Private

        /// <summary>
        ///     Defines the dataServiceCoach
        /// </summary>
        private readonly ICoachDataService dataServiceCoach;

        /// <summary>
        /// Unit set by LoadData; UpdatePlayerPlayerAsync edits its player list and sends it, so
        /// LoadData must run first.
        /// </summary>
        private TrainingUnit trainingUnit;

        #endregion

        #region Public

        private FastObservableCollection<TrainingUnitPlayer> players;

        public FastObservableCollection<TrainingUnitPlayer> Players
        {
            get => players;
            set => Set(() => Players, ref players, value);
        }

        #endregion

        #endregion

        #region Constructor

        /// <inheritdoc />
        /// <summary>
        ///     Initializes a new instance of the <see cref="TrainingDetailPlayerViewModel" /> class.
        /// </summary>
        /// <param name="dataServiceCoach">The dataServiceCoach<see cref="ICoachDataService" /></param>
        /// <param name="navigationService">The navigationService<see cref="INavigationService" /></param>
        /// <param name="subscriptionsManager">The subscriptionsManager<see cref="SubscriptionsManager" /></param>
        /// <param name="dataService">The dataService<see cref="IDataService" /></param>
        /// <param name="dialogService">The dialogService<see cref="IDialogService" /></param>
        /// <param name="languageManager">The languageManager<see cref="LanguageManager{Language}" /></param>
        public TrainingDetailPlayerViewModel(ICoachDataService dataServiceCoach, INavigationService navigationService,
            SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService,
            LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(navigationService, subscriptionsManager, dataService,
            dialogService, languageManager)
        {
            //  Initialize list
            Players = new FastObservableCollection<TrainingUnitPlayer>();
            this.dataServiceCoach = dataServiceCoach;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     The LoadData
        /// </summary>
        public void LoadData(TrainingUnit trainingUnit)
        {
            this.trainingUnit = trainingUnit;
            // Players mirrors the unit's TrainingUnityPlayers and is refilled from that list on
            // each call.
            Players.Reset(trainingUnit.TrainingUnityPlayers);
        }

        public async Task UpdatePlayerPlayerAsync(TrainingUnitPlayer trainingUnitPlayer,
            TrainingPlayerFeedback playerFeedback)
        {
            // Null feedback leaves the player and the server untouched, and no dialog is shown.
            if (playerFeedback == null) return;

            // Range(1, 10) yields 1 through 10, so only intensities in that span are copied: 7 is
            // applied, while 0 or 11 keep the player's current value.
            if (Enumerable.Range(1, 10).Contains(playerFeedback.Intensity))
                trainingUnitPlayer.Intensity = playerFeedback.Intensity;

            // Only absence values that name a defined AusenceType member are copied; any other
            // number leaves the player's value as it was.
            if (Enum.IsDefined(typeof(AusenceType), playerFeedback.AbsenceType))
                trainingUnitPlayer.AusenceType = playerFeedback.AbsenceType;

            // Writes the player back at its position in the unit's list before the whole unit is
            // sent.
            var index = trainingUnit.TrainingUnityPlayers.IndexOf(trainingUnitPlayer);
            trainingUnit.TrainingUnityPlayers[index] = trainingUnitPlayer;

            IsLoading = true;

            // The full training unit, not just the one player, is sent to UpdatePlayerIntensity.
            var trainingUnitResponse = await dataServiceCoach.UpdatePlayerIntensity(trainingUnit);
            // Reloads only when the response and its Data are non-null and CheckServiceResponse,
            // WasSuccessful and Data.Success all pass; any other outcome, including a null
            // response, shows the connection error.
            if (trainingUnitResponse?.Data != null && CheckServiceResponse(trainingUnitResponse.Data)
                                                   && trainingUnitResponse.WasSuccessful
                                                   && trainingUnitResponse.Data.Success)
                LoadData(trainingUnit);
            else
                dialogService.ShowError(languageManager.Language.Title.Error,
                    languageManager.Language.ErrorMsg.UnableConnectServer);
            // Reached after either branch, so the loading state ends whether the update succeeded
            // or not.
            IsLoading = false;
        }

        #endregion
    }
}
