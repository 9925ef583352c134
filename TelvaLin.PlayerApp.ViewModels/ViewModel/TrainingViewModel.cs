/*
 * Loads the shared training units from a week back through tomorrow, groups them by calendar day,
 * and shows the units of the selected day in TrainingList. LoadDataAsync, which also runs whenever
 * FocusedDate is set, rebuilds EnabledDates and the day-keyed AllTrainingPlans cache. Setting
 * SelectedDate does not fetch anything; it only refilters that cache. LoadDataSelectedDay is the
 * shared step that copies one day's units into the bound collection. Choosing a unit opens the
 * detail view with that unit's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class TrainingViewModel : BaseViewModel
    {
        /// <summary>
        /// Both dates start at midnight, so they match the day keys of AllTrainingPlans without
        /// further trimming.
        /// </summary>
        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;

        private IList<DateTime> enabledDates;

        private Dictionary<DateTime, IList<TrainingItem>> allTrainingPlans;

        private readonly IPlayerDataService dataServicePlayer;

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                // The list is emptied and then refilled from the cache; with no cached plans for
                // the day, it stays empty.
                TrainingList.Clear();
                LoadDataSelectedDay();
            }
        }

        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // The task is not awaited, so the setter returns before the data arrives. The load
                // does not read FocusedDate; it always fetches the span around today.
                LoadDataAsync();
            }
        }

        public IList<DateTime> EnabledDates
        {
            get => enabledDates;
            set => Set(() => EnabledDates, ref enabledDates, value);
        }

        public FastObservableCollection<TrainingItem> TrainingList { get; private set; }

        /// <summary>
        /// Keys are dates without a time of day, and each day's list holds at most one unit per Id.
        /// </summary>
        public Dictionary<DateTime, IList<TrainingItem>> AllTrainingPlans
        {
            get => allTrainingPlans;
            set => Set(() => AllTrainingPlans, ref allTrainingPlans, value);
        }


        public TrainingViewModel(IPlayerDataService dataServicePlayer,
                                 INavigationService navigationService,
                                 SubscriptionsManager subscriptionsManager,
                                 IDataService dataService,
                                 IDialogService dialogService,
                                 LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) :
            base(navigationService, subscriptionsManager,
                 dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;

            TrainingList = new FastObservableCollection<TrainingItem>();
        }

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            await LoadTrainingAsync();
        }

        private async Task LoadTrainingAsync()
        {
            this.IsLoading = true;

            TrainingList.ClearAll();

            DateTime dateTimeNow = DateTime.Now.Date;
            DateTime nextDay = dateTimeNow.AddDays(1);

            // Nine dates, from tomorrow back eight days: if today is the 10th, nextDay is the
            // 11th, and the range 0..8 gives the 11th down to the 3rd.
            EnabledDates = Enumerable.Range(0, 9).Select(day => nextDay.AddDays(-day)).ToList();

            List<TrainingItem> favoriteTrainingUnits = new List<TrainingItem>();
            Dictionary<DateTime, IList<TrainingItem>> newAllTrainingPlans = new Dictionary<DateTime, IList<TrainingItem>>();

            // The data service sends the dates without their time, so the span covers the whole
            // first and last day.
            var result = await dataServicePlayer.GetSharedTrainingUnits(DateTime.Now.AddDays(-7), DateTime.Now.AddDays(1));

            // When a response arrives but its data is missing or fails the check, nothing changes
            // and AllTrainingPlans keeps its previous value.
            if (result != null && result.Data != null &&
                result.Data.Result != null && CheckServiceResponse(result.Data))
            {
                // If the call or its payload reports failure, the empty dictionary is still
                // assigned below, so the day list is cleared.
                if (result.WasSuccessful && result.Data.Success)
                {
                    foreach (var trainingPlan in result.Data.Result)
                    {
                        if (trainingPlan != null && trainingPlan.Date != null)
                        {
                            IList<TrainingItem> trainingList;

                            // Date.Date drops the time, so units at 09:00 and 17:00 on the same
                            // day share one list.
                            if (!newAllTrainingPlans.ContainsKey(trainingPlan.Date.Date))
                            {
                                trainingList = new List<TrainingItem>();
                                newAllTrainingPlans[trainingPlan.Date.Date] = trainingList;
                            }
                            else
                            {
                                trainingList = newAllTrainingPlans[trainingPlan.Date.Date];
                            }

                            // For a repeated Id on the same day, the later unit replaces the
                            // earlier one and moves to the end of the list.
                            TrainingItem oldTrainingItem = trainingList.FirstOrDefault(it => it.Id == trainingPlan.Id);

                            if (oldTrainingItem != null)
                            {
                                trainingList.Remove(oldTrainingItem);
                            }

                            trainingList.Add(trainingPlan);
                        }
                    }
                }

                AllTrainingPlans = newAllTrainingPlans;
                // The list is refreshed for the day that is already selected, because the cache it
                // reads has just been replaced.
                LoadDataSelectedDay();
            }
            else if (result == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            this.IsLoading = false;
        }

        private void LoadDataSelectedDay()
        {
            List<TrainingItem> trainingPlanList = new List<TrainingItem>();

            // A day with no entry yields an empty list.
            if (AllTrainingPlans != null && AllTrainingPlans.ContainsKey(SelectedDate.Date))
            {
                foreach (TrainingItem it in AllTrainingPlans[SelectedDate.Date])
                {
                    trainingPlanList.Add(it);
                }
            }

            // The copied list is handed to the collection in one call.
            TrainingList.Reset(trainingPlanList);
        }

        public void GoToTrainingView(TrainingItem trainingItem)
        {
            // Only the unit's Id is passed as the navigation parameter.
            navigationService.NavigateTo("TrainingDetailView", trainingItem.Id);
        }
    }
}
