/*
 * Edits a daily well-being questionnaire: sleep and wake times, integer ratings, temperature as
 * text, and marked injury areas. LoadDataAsync fetches the records from two months before to two
 * months after FocusedDate and keys them by day. LoadDataSelectedDay then either copies the
 * selected day's record into the form properties or leaves the reset defaults in place. Injuries
 * holds every marked area, and InjuriesList is the subset for the side chosen by
 * FrontBodySelected. InjuriesList is rebuilt when the side changes, when an area is removed, or
 * when Injuries changes between Load and Unload. The submit command sends the form for
 * SelectedDate and then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Core.Data.Extensions;
using System.Collections.Specialized;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class WellBeingViewModel : BaseViewModel
    {
        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;
        private IList<DateTime> enabledDates;

        /// <summary>
        /// One record per day, keyed by a date without a time of day.
        /// </summary>
        private Dictionary<DateTime, PlayerWellBeingRecord> allWellBeingsDictionary;

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                LoadDataSelectedDay();
            }
        }

        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                LoadDataAsync();
            }
        }

        public IList<DateTime> EnabledDates
        {
            get => enabledDates;
            set => Set(() => EnabledDates, ref enabledDates, value);
        }

        public Dictionary<DateTime, PlayerWellBeingRecord> AllWellBeingsDictionary
        {
            get => allWellBeingsDictionary;
            set => Set(() => AllWellBeingsDictionary, ref allWellBeingsDictionary, value);
        }

        private DateTime bedTime;
        public DateTime BedTime
        {
            get => bedTime;
            set => Set(() => BedTime, ref bedTime, value);
        }

        private DateTime wakeUpTime;
        public DateTime WakeUpTime
        {
            get => wakeUpTime;
            set => Set(() => WakeUpTime, ref wakeUpTime, value);
        }

        private int sleepQuality;
        public int SleepQuality
        {
            get => sleepQuality;
            set => Set(() => SleepQuality, ref sleepQuality, value);
        }

        private int readinessToTrain;
        public int ReadinessToTrain
        {
            get => readinessToTrain;
            set => Set(() => ReadinessToTrain, ref readinessToTrain, value);
        }

        private int soreness;
        public int Soreness
        {
            get => soreness;
            set => Set(() => Soreness, ref soreness, value);
        }

        private int stress;
        public int Stress
        {
            get => stress;
            set => Set(() => Stress, ref stress, value);
        }

        private int mood;
        public int Mood
        {
            get => mood;
            set => Set(() => Mood, ref mood, value);
        }

        private int urineColorLevel;
        public int UrineColorLevel
        {
            get => urineColorLevel;
            set => Set(() => UrineColorLevel, ref urineColorLevel, value);
        }

        private string temperature;
        public string Temperature
        {
            get => temperature;
            set => Set(() => Temperature, ref temperature, value);
        }

        private bool frontBodySelected;
        public bool FrontBodySelected
        {
            get
            {
                return frontBodySelected;
            }
            set
            {
                Set(() => FrontBodySelected, ref frontBodySelected, value);
                UpdateInjuriesList(FrontBodySelected);
            }
        }

        private FastObservableCollection<Injury> injuries;
        public FastObservableCollection<Injury> Injuries
        {
            get => injuries;
            set => Set(() => Injuries, ref injuries, value);
        }

        private FastObservableCollection<Injury> injuriesList;
        public FastObservableCollection<Injury> InjuriesList
        {
            get => injuriesList;
            set => Set(() => InjuriesList, ref injuriesList, value);
        }

        private readonly IPlayerDataService dataServicePlayer;

        public WellBeingViewModel(IPlayerDataService dataServicePlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) :
            base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;

            // Both collections must exist before the next two assignments, because the
            // FrontBodySelected setter filters Injuries and the SelectedDate setter clears it.
            InjuriesList = new FastObservableCollection<BELDEREN.Common.Core.Data.Domain.Injury>();
            Injuries = new FastObservableCollection<BELDEREN.Common.Core.Data.Domain.Injury>();

            FrontBodySelected = true;

            // The cache is still null here, so this only resets the form and sets CanSubmitRecord.
            // Keeping the time of day is harmless, because the lookups use .Date.
            SelectedDate = DateTime.Now;
            // Bed time falls on the previous evening: on the 10th this gives the 9th at 22:30 and
            // the 10th at 07:30, the same defaults that ResetQuestions sets.
            BedTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 22, 30, 0).AddDays(-1);
            WakeUpTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 7, 30, 0);
        }

        public void Load()
        {
            // Load and Unload must be called in pairs; each extra Load adds another handler, and
            // the filter then runs once per handler.
            Injuries.CollectionChanged += Injuries_CollectionChanged;
        }

        public void Unload()
        {
            Injuries.CollectionChanged -= Injuries_CollectionChanged;
        }

        private void Injuries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateInjuriesList(FrontBodySelected);
        }

        public override async Task LoadDataAsync()
        {
            // Eleven dates, today and the ten days before it: on the 20th this gives the 20th down
            // to the 10th, the same window that CanSubmitRecord allows.
            EnabledDates = Enumerable.Range(0, 11).Select(day => DateTime.Now.Date.AddDays(-day)).ToList();

            // Unlike the training view, the window follows FocusedDate, so moving the calendar
            // focus fetches a new four-month span.
            var result = await dataServicePlayer.GetPlayerWellBeingRecordsAsync(FocusedDate.AddMonths(-2), FocusedDate.AddMonths(2));

            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
            {
                // On a reported failure the previous cache is kept, but the selected day is still
                // shown from it below.
                if (result.WasSuccessful && result.Data.Success)
                {
                    Dictionary<DateTime, PlayerWellBeingRecord> newAllWellBeingsRecordsDictionary = new Dictionary<DateTime, PlayerWellBeingRecord>();

                    foreach (PlayerWellBeingRecord wellBeingRecord in result.Data.Result)
                    {
                        if (wellBeingRecord != null && wellBeingRecord.Date != null)
                        {
                            // If two records fall on the same day, the last one in the response
                            // wins.
                            newAllWellBeingsRecordsDictionary[wellBeingRecord.Date.Date] = wellBeingRecord;
                        }
                    }

                    AllWellBeingsDictionary = newAllWellBeingsRecordsDictionary;
                }

                LoadDataSelectedDay();
            }
            else if (result == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }
            else
            {
                // A response that arrives but fails the data checks only resets the form; the
                // cache is left unchanged.
                ResetQuestions();
            }
        }

        private bool canSubmitRecord = false;
        public bool CanSubmitRecord
        {
            get => canSubmitRecord;
            set => Set(() => CanSubmitRecord, ref canSubmitRecord, value);
        }

        private void LoadDataSelectedDay()
        {
            ResetQuestions();
            // Only today and the ten days before it can be submitted: on the 20th, the 10th
            // through the 20th pass, while the 9th and the 21st do not.
            CanSubmitRecord = SelectedDate.Date <= DateTime.Now.Date && SelectedDate.Date >= DateTime.Now.Date.AddDays(-10);

            if (AllWellBeingsDictionary != null && AllWellBeingsDictionary.ContainsKey(selectedDate.Date))
            {
                // A day that already has a record cannot be submitted again through this flag.
                CanSubmitRecord = false;

                PlayerWellBeingRecord playerWellBeingRecord = AllWellBeingsDictionary[selectedDate.Date];

                // Missing times default to 22:30 and 07:30, and these defaults are written into
                // the cached record itself.
                if (playerWellBeingRecord.BedTime == null)
                {
                    playerWellBeingRecord.BedTime = new TimeSpan(22, 30, 0);
                }

                if (playerWellBeingRecord.WakeUpTime == null)
                {
                    playerWellBeingRecord.WakeUpTime = new TimeSpan(7, 30, 0);
                }
                // Only the time of day comes from the record; the bed time is placed on the day
                // before SelectedDate and the wake time on SelectedDate. For the 15th with a 23:00
                // bed time, this gives the 14th at 23:00.
                BedTime = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, playerWellBeingRecord.BedTime.Value.Hours, playerWellBeingRecord.BedTime.Value.Minutes, playerWellBeingRecord.BedTime.Value.Seconds).AddDays(-1);
                WakeUpTime = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, playerWellBeingRecord.WakeUpTime.Value.Hours, playerWellBeingRecord.WakeUpTime.Value.Minutes, playerWellBeingRecord.WakeUpTime.Value.Seconds);

                // A null field keeps the 0 that ResetQuestions set.
                if (playerWellBeingRecord.Mood != null) Mood = playerWellBeingRecord.Mood.Value;
                if (playerWellBeingRecord.ReadinessToTrain != null) ReadinessToTrain = playerWellBeingRecord.ReadinessToTrain.Value;
                if (playerWellBeingRecord.SleepQuality != null) SleepQuality = playerWellBeingRecord.SleepQuality.Value;
                if (playerWellBeingRecord.Soreness != null) Soreness = playerWellBeingRecord.Soreness.Value;
                if (playerWellBeingRecord.Stress != null) Stress = playerWellBeingRecord.Stress.Value;
                if (playerWellBeingRecord.UrineColorLevel != null) UrineColorLevel = playerWellBeingRecord.UrineColorLevel.Value;
                // "N1" gives one decimal in the current culture, for example 37 becomes "37.0".
                // The submit command parses the text with that same culture.
                if (playerWellBeingRecord.Temperature != null) Temperature = playerWellBeingRecord.Temperature.Value.ToString("N1");
                // With no injury records, Injuries stays empty from the earlier reset.
                if (playerWellBeingRecord.InjuriesRecords.Any())
                {
                    Injuries.Reset(playerWellBeingRecord.InjuriesRecords);
                }
            }
        }

        private void ResetQuestions()
        {
            BedTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 22, 30, 0).AddDays(-1);
            WakeUpTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 7, 30, 0);
            ReadinessToTrain = 0;
            Stress = 0;
            Soreness = 0;
            SleepQuality = 0;
            Mood = 0;
            UrineColorLevel = 0;
            // A null temperature shows as empty and is submitted as 0.
            Temperature = null;
            Injuries.Clear();
        }

        public void RemoveInjureArea(BELDEREN.Common.Core.Data.Domain.Injury record)
        {
            // Matching uses ==, so only the instance held in Injuries is removed. For a record
            // that is not in the list, nothing is removed.
            Injuries.Remove(Injuries.FirstOrDefault(x => x == record));
            // The filter is rebuilt here so the view updates even when no CollectionChanged
            // handler is attached.
            UpdateInjuriesList(FrontBodySelected);
        }

        private void UpdateInjuriesList(bool frontBodySelected)
        {
            // Front selected keeps the areas with IsBack false, and back selected keeps those with
            // IsBack true.
            var filteredInjures = Injuries.Where(x => x.IsBack == !frontBodySelected);
            InjuriesList.Reset(filteredInjures);
        }

        private RelayCommand createOrUpdateRecordCommand;
        public RelayCommand CreateOrUpdateRecord
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return createOrUpdateRecordCommand
                    ?? (createOrUpdateRecordCommand = new RelayCommand(async () =>
                    {
                        IsLoading = true;

                        // An empty temperature, or text that is not a number in the current
                        // culture, is sent as 0.
                        float.TryParse(Temperature, out float temp);
                        // Only TimeOfDay is sent for the two times; the day itself travels as
                        // SelectedDate, so the bed time's previous-day date is dropped.
                        var response = await dataServicePlayer.CreateOrUpdateRecord(new PlayerWellBeingRecord(BedTime.TimeOfDay, WakeUpTime.TimeOfDay, ReadinessToTrain, SleepQuality,
                            Soreness, Stress, Mood, UrineColorLevel, temp, Injuries.ToList()), SelectedDate);

                        // Any failure, not only a missing response, shows the connection error.
                        if (response != null && response.WasSuccessful)
                        {
                            dialogService.ShowSuccess(languageManager.Language.Title.Success, languageManager.Language.Msg.DataSubmitted, languageManager.Language.BtnLabel.Ok);
                        }
                        else
                        {
                            dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
                        }
                        IsLoading = false;
                        // The reload runs after IsLoading is cleared. Once the new record is in
                        // the cache, CanSubmitRecord becomes false for that day.
                        await LoadDataAsync();
                    }));
            }
        }
    }
}
