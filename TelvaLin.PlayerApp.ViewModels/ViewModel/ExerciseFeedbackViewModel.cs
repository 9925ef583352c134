/*
 * Lets the player record, for one exercise, whether a training was done, how hard it was and how
 * long it took on a chosen day, and shows what was already recorded for that day. LoadData takes
 * the exercise id from the navigation parameter, and LoadDataAsync uses that id to fetch the
 * exercise's records for two months either side of FocusedDate into a dictionary keyed by calendar
 * day. LoadDataSelectedDay copies the selected day's record into the answer properties and decides
 * whether a new record may be sent. Setting SelectedDate reruns LoadDataSelectedDay against the
 * dictionary already loaded, without fetching again. CreateOrUpdateRecord sends the current
 * answers for SelectedDate and goes back once the server accepts them.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// ExerciseFeedbackViewModel
    /// </summary>
    public class ExerciseFeedbackViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// SelectedDate
        /// </summary>
        DateTime selectedDate = DateTime.Now.Date;

        /// <summary>
        /// FocusedDate
        /// </summary>
        DateTime focusedDate = DateTime.Now.Date;

        /// <summary>
        /// EnabledDates
        /// </summary>
        IList<DateTime> enabledDates;

        /// <summary>
        /// ExerciseFeedbackDictionary
        /// </summary>
        Dictionary<DateTime, ExerciseFeedbackRecord> exerciseFeedbackDictionary;

        /// <summary>
        /// Record was done?
        /// </summary>
        bool isTrainingDone;

        /// <summary>
        /// DifficultyLevelId
        /// </summary>
        int difficultyLevelId;

        /// <summary>
        /// Duration
        /// </summary>
        string duration;

        /// <summary>
        /// CanSubmitRecord
        /// </summary>
        bool canSubmitRecord;

        /// <summary>
        /// ExerciseGuid
        /// </summary>
        Guid exerciseGuid;

        /// <summary>
        /// Player data service
        /// </summary>
        readonly IPlayerDataService dataServicePlayer;

        #endregion
        #region properties

        /// <summary>
        /// SelectedDate
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                // The day's answers are reloaded on every assignment, after the field is stored,
                // because LoadDataSelectedDay reads selectedDate; a date without a record clears
                // the answers.
                Set(() => SelectedDate, ref selectedDate, value);
                LoadDataSelectedDay();
            }
        }

        /// <summary>
        /// FocusedDate
        /// </summary>
        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // Moving the calendar focus goes through LoadData, which keeps the exercise read
                // when the page opened; the records fetched then cover every day that can be
                // picked (today and the ten days before).
                LoadData();
            }
        }

        /// <summary>
        /// EnabledDates
        /// </summary>
        public IList<DateTime> EnabledDates
        {
            get => enabledDates;
            set => Set(() => EnabledDates, ref enabledDates, value);
        }

        /// <summary>
        /// ExerciseFeedbackDictionary
        /// </summary>
        public Dictionary<DateTime, ExerciseFeedbackRecord> ExerciseFeedbackDictionary
        {
            get => exerciseFeedbackDictionary;
            set => Set(() => ExerciseFeedbackDictionary, ref exerciseFeedbackDictionary, value);
        }

        /// <summary>
        /// Record was done?
        /// </summary>
        public bool IsTrainingDone
        {
            get => isTrainingDone;
            set => Set(() => IsTrainingDone, ref isTrainingDone, value);
        }

        /// <summary>
        /// DifficultyLevelId
        /// </summary>
        public int DifficultyLevelId
        {
            get => difficultyLevelId;
            set => Set(() => DifficultyLevelId, ref difficultyLevelId, value);
        }

        /// <summary>
        /// Duration
        /// </summary>
        public string Duration
        {
            get => duration;
            set => Set(() => Duration, ref duration, value);
        }

        /// <summary>
        /// CanSubmitRecord
        /// </summary>
        public bool CanSubmitRecord
        {
            get => canSubmitRecord;
            set => Set(() => CanSubmitRecord, ref canSubmitRecord, value);
        }
        #endregion

        #region Commands

        /// <summary>
        /// CreateOrUpdateRecordCommand
        /// </summary>
        RelayCommand createOrUpdateRecordCommand;
        #endregion

        /// <summary>
        /// ExerciseFeedbackViewModel Constructor
        /// </summary>
        public ExerciseFeedbackViewModel(IPlayerDataService dataServicePlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
        }
        #region Load Data Methods

        /// <summary>
        /// LoadData
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            // The parameter is removed as it is read, so a second call finds none (an empty id)
            // and keeps the exercise it read before.
            var exerciseParameter = navigationService.GetAndRemoveParameter<Guid>();
            // If no parameter was ever given, exerciseGuid stays Guid.Empty and is passed as such
            // to the fetch and to any record sent.
            exerciseGuid = exerciseParameter != Guid.Empty ? exerciseParameter : exerciseGuid;
        }
        /// <summary>
        /// LoadDataAsync
        /// </summary>
        public override async Task LoadDataAsync()
        {
            // Assigning SelectedDate here already runs LoadDataSelectedDay against whatever
            // dictionary is left from an earlier load (null on the first load), so each load moves
            // the selection back to today; the time part is kept, but every comparison uses .Date.
            SelectedDate = DateTime.Now;
            // Eleven pickable days: offset 0 is today and offset 10 is ten days back, the same
            // range CanSubmitRecord allows.
            EnabledDates = Enumerable.Range(0, 11).Select(day => DateTime.Now.Date.AddDays(-day)).ToList();

            // The query window follows FocusedDate, not SelectedDate: with FocusedDate on day D it
            // spans D minus two months to D plus two months.
            var result = await dataServicePlayer.GetExerciseFeedbackRecordsAsync(exerciseGuid, FocusedDate.AddMonths(-2), FocusedDate.AddMonths(2));
            // The checks run left to right, so no member of a null result is read, and
            // CheckServiceResponse is reached only when the payload and its list exist.
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
            {
                // A response that passes the checks but is not successful keeps the previous
                // dictionary.
                if (result.WasSuccessful && result.Data.Success)
                {
                    // Built aside and assigned once, so the property changes a single time and no
                    // day from an earlier load survives a reload.
                    var newExerciseFeedbackDictionary = new Dictionary<DateTime, ExerciseFeedbackRecord>();
                    foreach (ExerciseFeedbackRecord exerciseFeedbackRecord in result.Data.Result)
                    {
                        // Null records are skipped; when two records fall on the same calendar
                        // day, the later one in the list is kept, since the indexer overwrites.
                        if (exerciseFeedbackRecord?.Date != null)
                        {
                            newExerciseFeedbackDictionary[exerciseFeedbackRecord.Date.Date] = exerciseFeedbackRecord;
                        }
                    }
                    ExerciseFeedbackDictionary = newExerciseFeedbackDictionary;
                }
                // Refreshes the answers for the selected day whether or not the dictionary was
                // replaced.
                LoadDataSelectedDay(); // Run whatever happens
            }
            else if (result == null)
            {
                // A null result is reported as no connection; the answers and the dictionary are
                // left as they were.
                dialogService.ShowError(languageManager.Language.Title.Error,
                    languageManager.Language.ErrorMsg.UnableConnectServer);
            }
            else
            {
                // A missing payload, a missing list or a failed CheckServiceResponse clears the
                // answers but keeps any earlier dictionary.
                ResetQuestions();
            }
        }

        /// <summary>
        /// Resets the answers, then decides from the selected calendar day whether a new record may
        /// be sent, and fills in any record already stored for that day.
        /// </summary>
        void LoadDataSelectedDay()
        {
            // Clearing first means that a day without a record, or a record with no difficulty or
            // duration, never shows values left from the day viewed before.
            ResetQuestions();
            // Open only for the eleven days from today back to ten days ago: if today is the 15th,
            // the 5th gives true and the 4th or the 16th gives false.
            CanSubmitRecord = SelectedDate.Date <= DateTime.Now.Date && SelectedDate.Date >= DateTime.Now.Date.AddDays(-10);

            if (ExerciseFeedbackDictionary != null && ExerciseFeedbackDictionary.ContainsKey(selectedDate.Date))
            {
                // A day that already has a record is shown read-only: submitting is switched off
                // even inside the eleven-day window.
                CanSubmitRecord = false;

                ExerciseFeedbackRecord exerciseFeedbackRecord = ExerciseFeedbackDictionary[selectedDate.Date];
                IsTrainingDone = exerciseFeedbackRecord.IsTrainingDone;
                // A missing difficulty leaves the 0 set by ResetQuestions, and a missing duration
                // leaves null.
                if (exerciseFeedbackRecord.DifficultyLevelId.HasValue)
                {
                    DifficultyLevelId = exerciseFeedbackRecord.DifficultyLevelId.Value;
                }

                if (exerciseFeedbackRecord.Duration.HasValue)
                {
                    // Duration is held as text for the entry field and parsed back to an int when
                    // sent.
                    Duration = exerciseFeedbackRecord.Duration.Value.ToString();
                }
            }
        }

        /// <summary>
        /// 0 and null are the values that mean no answer; the submit command sends a null duration
        /// as 0.
        /// </summary>
        void ResetQuestions()
        {
            IsTrainingDone = false;
            DifficultyLevelId = 0;
            Duration = null;
        }

        #endregion


        #region Commands

        /// <summary>
        /// CreateOrUpdateRecord
        /// </summary>
        public RelayCommand CreateOrUpdateRecord => createOrUpdateRecordCommand ?? (createOrUpdateRecordCommand = new RelayCommand(async () =>
                                                   {
                                                       // IsLoading is raised before the request and lowered
                                                       // only after one of the two dialogs has been shown.
                                                       IsLoading = true;
                                                       // An empty duration, or one that is not a whole number
                                                       // of minutes that fits an int, is sent as 0.
                                                       int.TryParse(Duration, out int durationInt);
                                                       // The record carries SelectedDate as it is held,
                                                       // which after LoadDataAsync can include the time of
                                                       // day, together with the current answers and the
                                                       // exercise id read by LoadData.
                                                       var response = await dataServicePlayer.CreateOrUpdateExerciseFeedbackRecordAsync(new ExerciseFeedbackRecord(SelectedDate, IsTrainingDone, DifficultyLevelId, durationInt) { ExerciseId = exerciseGuid });
                                                        // Only WasSuccessful decides here; unlike the
                                                        // loading path, the payload's own success flag is
                                                        // not checked.
                                                        if (response != null && response.WasSuccessful)
                                                        {
                                                            // Going back happens only when the user confirms the
                                                            // success dialog.
                                                            dialogService.ShowSuccess(languageManager.Language.Title.Success,
                                                                languageManager.Language.Msg.DataSubmitted,
                                                                languageManager.Language.BtnLabel.Ok,
                                                                new RelayCommand(() => navigationService.GoBack()));
                                                        }
                                                        else
                                                        {
                                                            // Every failure, whether the response is null or
                                                            // not, is shown with the same connection message.
                                                            dialogService.ShowError(languageManager.Language.Title.Error,
                                                                languageManager.Language.ErrorMsg.UnableConnectServer);
                                                        }
                                                        IsLoading = false;
                                                    }));

        #endregion
    }
}
