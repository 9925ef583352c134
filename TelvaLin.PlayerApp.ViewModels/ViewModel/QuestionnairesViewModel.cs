/*
 * Drives a calendar of feedback questionnaires grouped by start day.
 * GetCalendarQuestionnairesAsync fetches a window of about two months on each side of a date,
 * capped at today, and caches the result in the MonkeyCache Barrel for 30 seconds under that
 * date's key. UpdateDataAsync merges the fetched summaries into AllQuestionnariesDictionary, where
 * an entry with the same QuestionnaireId on the same day replaces the old one. Setting
 * SelectedDate refills the selected day's list from the dictionary. Setting FocusedDate triggers a
 * new fetch when it reaches a window limit. LoadDataAsync must run first, since it sets the cache
 * application id and the flag that UpdateSelectedDay checks.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using MonkeyCache.FileStore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class QuestionnairesViewModel : BaseViewModel
    {
        private readonly IPlayerDataService dataServicePlayer;

        /// <summary>
        /// Limits of the last window fetched on a cache miss; they stay null until the first such
        /// fetch, and UpdateCalendarWindow does nothing while either one is null.
        /// </summary>
        DateTime? bottomLimit = null;
        DateTime? upperLimit = null;

        /// <summary>
        /// Set at the end of LoadDataAsync; until then UpdateSelectedDay only toggles IsLoading.
        /// </summary>
        bool inicialLoadDone = false;

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                // The day's list is refilled on every assignment, even when the value is
                // unchanged.
                LoadDataSelectedDay();
            }
        }

        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // Runs UpdateCalendarWindow without waiting for it, so the setter returns before
                // any fetch completes.
                UpdateCalendarWindow();
            }
        }
        private async void UpdateCalendarWindow()
        {

            if (bottomLimit == null || upperLimit == null)
                return;


            //Check if the focused date is outside the limits and load the data if it is the case
            if (FocusedDate.Date <= bottomLimit.Value.Date || FocusedDate.Date >= upperLimit.Value.Date)
            {
                // The fetch is keyed on the current FocusedDate, so a cache miss here also moves
                // bottomLimit and upperLimit around the new focus.
                await UpdateDataAsync();
            }
        }

        /// <summary>
        /// Keys are start dates with the time removed; each value holds that day's summaries.
        /// </summary>
        public Dictionary<DateTime, List<FeedbackQuestionnaireSummary>> AllQuestionnariesDictionary
        {
            get => allQuestionnairesDictionary;
            set => Set(() => AllQuestionnariesDictionary, ref allQuestionnairesDictionary, value);
        }

        public FastObservableCollection<FeedbackQuestionnaireSummary> SelectedDateQuestionnaries
        {
            get => selectedDateQuestionnaries;
            set => Set(() => SelectedDateQuestionnaries, ref selectedDateQuestionnaries, value);
        }


        public bool SelectedDayHasQuestionnaires
        {
            get => _selectedDayHasQuestionnaires;
            set => Set(() => SelectedDayHasQuestionnaires, ref _selectedDayHasQuestionnaires, value);
        }

        public RelayCommand<int> SelectQuestionnaireCommand { get; private set; }

        private DateTime selectedDate = DateTime.Now.Date, focusedDate = DateTime.Now.Date;
        private Dictionary<DateTime, List<FeedbackQuestionnaireSummary>> allQuestionnairesDictionary;
        private FastObservableCollection<FeedbackQuestionnaireSummary> selectedDateQuestionnaries = new FastObservableCollection<FeedbackQuestionnaireSummary>();

        private bool _selectedDayHasQuestionnaires;


        public QuestionnairesViewModel(IPlayerDataService dataServicePlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
            AllQuestionnariesDictionary = new Dictionary<DateTime, List<FeedbackQuestionnaireSummary>>();
            SelectQuestionnaireCommand = new RelayCommand<int>(SelectQuestionnaire);
        }
        /// <summary>
        /// position indexes SelectedDateQuestionnaries, and the chosen summary becomes the
        /// navigation parameter that QuestionnaireDetailViewModel.LoadDataAsync reads.
        /// </summary>
        private void SelectQuestionnaire(int position)
        {
            navigationService.NavigateTo("QuestionnaireDetailView", SelectedDateQuestionnaries[position]);
        }

        private async Task<IList<FeedbackQuestionnaireSummary>> GetCalendarQuestionnairesAsync(DateTime month)
        {
            // Task.Run moves the cache lookup and the request off the calling thread.
            return await Task.Run(async () =>
            {

                // The cache key is the date as year, month and day digits, so each day has its own
                // entry even though the fetched window covers months.
                string barrelKey = month.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

                if (!Barrel.Current.IsExpired(barrelKey))
                {
                    return Barrel.Current.Get<IList<FeedbackQuestionnaireSummary>>(barrelKey);
                }
                else
                {
                    // Both limits are capped at today. With today as the focus, the window runs
                    // from two months ago to today. With a focus one month ahead, it runs from one
                    // month ago to today.
                    bottomLimit = new DateTime[] { month.AddMonths(-2), DateTime.Now }.Min().Date;
                    upperLimit = new DateTime[] { month.AddMonths(2), DateTime.Now }.Min().Date;

                    // The limits are equal when the date is two or more months after today, since
                    // both cap to today; no request is made and an empty list is returned.
                    if (bottomLimit != upperLimit)
                    {
                        var result = await dataServicePlayer.GetCalendarFeedbackQuestionnaires(bottomLimit.Value, upperLimit.Value);

                        if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
                        {
                            if (result.WasSuccessful && result.Data.Success)
                            {
                                // Sorted by start time so entries reach each day's list in start
                                // order during the merge.
                                List<FeedbackQuestionnaireSummary> orderedResult = result.Data.Result.OrderBy(it => it.StartDateTime).ToList();

                                // The 30-second expiry keeps repeated calls for the same date from
                                // hitting the service again.
                                Barrel.Current.Add(key: barrelKey, data: orderedResult, expireIn: TimeSpan.FromSeconds(30));

                                return orderedResult;
                            }
                        }
                    }
                    // Failed or skipped requests return an empty list and leave nothing in the
                    // cache.
                    return new List<FeedbackQuestionnaireSummary>();
                }
            });
        }

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            // Set before UpdateDataAsync first touches Barrel.Current.
            Barrel.ApplicationId = "belderen_player";

            // The dictionary is cleared in place, so its reference and bindings stay the same.
            AllQuestionnariesDictionary.Clear();
            SelectedDateQuestionnaries.Clear();

            await UpdateDataAsync();

            // FocusedDate is set first. Because upperLimit is never later than today, the limit
            // check passes and starts another UpdateDataAsync, which normally hits the cache entry
            // just written. SelectedDate then fills the day's list.
            SelectedDate = FocusedDate = DateTime.Today;

            inicialLoadDone = true;

        }

        private async Task UpdateDataAsync()
        {
            IsLoading = true;

            var questionnariesToAdd = await GetCalendarQuestionnairesAsync(FocusedDate.Date);

            foreach (var questionnaire in questionnariesToAdd)
            {
                // Makes sure the day's list exists and drops any older copy of the same
                // questionnaire before adding the new one.
                RemoveQuestionnaireFromAllList(questionnaire, questionnaire.StartDateTime.Date);
                AllQuestionnariesDictionary[questionnaire.StartDateTime.Date].Add(questionnaire);
            }

            // Raised by hand because only the dictionary's contents changed, not the reference
            // that Set compares.
            RaisePropertyChanged("AllQuestionnariesDictionary");

            IsLoading = false;
        }

        /// <summary>
        /// When the day has no list yet, an empty one is created so the caller can add to it
        /// straight away.
        /// </summary>
        private void RemoveQuestionnaireFromAllList(FeedbackQuestionnaireSummary questionnaire, DateTime startingDate)
        {
            if (AllQuestionnariesDictionary.ContainsKey(startingDate))
            {
                var q = AllQuestionnariesDictionary[startingDate].FirstOrDefault(it => it.QuestionnaireId == questionnaire.QuestionnaireId);
                if (q != null)
                {
                    AllQuestionnariesDictionary[startingDate].Remove(q);
                }
            }
            else
            {
                AllQuestionnariesDictionary[startingDate] = new List<FeedbackQuestionnaireSummary>();
            }
        }

        private void LoadDataSelectedDay()
        {
            DateTime selectedDateOnly = selectedDate.Date;
            // A day missing from the dictionary gives an empty list rather than an exception.
            SelectedDateQuestionnaries.Reset(AllQuestionnariesDictionary.ContainsKey(selectedDateOnly) ? AllQuestionnariesDictionary[selectedDateOnly] : new List<FeedbackQuestionnaireSummary>());
            SelectedDayHasQuestionnaires = SelectedDateQuestionnaries.Count > 0;
        }

        /// <summary>
        /// Reloads only the selected day, for example after returning from an answered
        /// questionnaire.
        /// </summary>
        public async Task UpdateSelectedDay()
        {
            IsLoading = true;

            if (inicialLoadDone)
            {
                // The day's cached list may predate an answer just sent, so it is fetched again.
                Barrel.Current.Empty(SelectedDate.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                // On a cache miss this also resets the window limits around the selected date.
                // Summaries from other days in the result are ignored here.
                var selectedDateQuestionnaries = (await GetCalendarQuestionnairesAsync(SelectedDate.Date)).Where(q => q.StartDateTime.Date == SelectedDate.Date).ToList();

                foreach (var questionnaire in selectedDateQuestionnaries)
                {
                    RemoveQuestionnaireFromAllList(questionnaire, questionnaire.StartDateTime.Date);
                    AllQuestionnariesDictionary[questionnaire.StartDateTime.Date].Add(questionnaire);
                }

                RaisePropertyChanged("AllQuestionnariesDictionary");

                // Refills the visible list from the updated dictionary.
                LoadDataSelectedDay();
            }

            IsLoading = false;
        }
    }
}
