/*
 * Keeps a calendar of prescriptions around a focused date and shows those for one chosen day.
 * LoadData fetches prescriptions from two months before to two months after FocusedDate. It
 * spreads each prescription over every day from its start date to its end date in a day-keyed
 * dictionary, then LoadDataSelectedDay copies the chosen day's list into
 * SelectedDatePrescriptions. Changing FocusedDate refetches from the server, while changing
 * SelectedDate only rereads the dictionary already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class MedicalPrescriptionViewModel : BaseViewModel
    {
        private readonly IPlayerDataService dataServicePlayer;

        /// <summary>
        /// Keys are dates with no time part, and each list holds every prescription active on that
        /// day, ordered by start hour.
        /// </summary>
        private Dictionary<DateTime, List<Prescription>> allPrescriptionsDictionary;
        public Dictionary<DateTime, List<Prescription>> AllPrescriptionsDictionary
        {
            get => allPrescriptionsDictionary;
            set => Set(() => AllPrescriptionsDictionary, ref allPrescriptionsDictionary, value);
        }

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                Set(() => SelectedDate, ref _selectedDate, value);
                // Empties the visible list at once; the call below refills it from the dictionary
                // or leaves it empty.
                SelectedDatePrescriptions?.Clear();

                LoadDataSelectedDay();
            }
        }

        /// <summary>
        /// Lets only the first load show the busy indicator, since LoadData clears IsLoading and
        /// sets it again only while this is still true; later reloads run without it.
        /// </summary>
        private bool firstTime = true;

        public DateTime FocusedDate
        {
            get => _focusedDate;
            set
            {
                Set(() => FocusedDate, ref _focusedDate, value);
                // Runs on every assignment, even with an unchanged value. LoadData is async void,
                // so the setter returns before the new data arrives.
                LoadData();
            }
        }

        public FastObservableCollection<Prescription> SelectedDatePrescriptions
        {
            get => _selectedDatePrescriptions;
            set => Set(() => SelectedDatePrescriptions, ref _selectedDatePrescriptions, value);
        }

        private bool selectedDayHasPrescriptions;

        public bool SelectedDayHasPrescriptions
        {
            get => selectedDayHasPrescriptions;
            set => Set(() => SelectedDayHasPrescriptions, ref selectedDayHasPrescriptions, value);
        }


        public MedicalPrescriptionViewModel(IPlayerDataService dataServicePlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService,
            IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) :
            base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
        }

        private DateTime _selectedDate = DateTime.Now.Date;
        private DateTime _focusedDate = DateTime.Now.Date;
        private FastObservableCollection<Prescription> _selectedDatePrescriptions = new FastObservableCollection<Prescription>();

        public override async void LoadData()
        {
            base.LoadData();

            IsLoading = false;

            if (firstTime)
            {
                firstTime = false;
                IsLoading = true;
            }

            // The window is four months wide around the focused day, so a FocusedDate in May asks
            // for March through July.
            ServiceResponse<ServiceResultOfListOfPrescription> result = await dataServicePlayer.GetPrescriptionsAsync(FocusedDate.AddMonths(-2), FocusedDate.AddMonths(2));

            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
            {
                if (result.WasSuccessful && result.Data.Success)
                {
                    Dictionary<DateTime, List<Prescription>> newAllPrescriptionsDictionary = new Dictionary<DateTime, List<Prescription>>();

                    foreach (var prescription in result.Data.Result)
                    {
                        if (prescription != null)
                        {
                            // A prescription from day 3 at 08:00 to day 5 at 07:00 is added under
                            // days 3, 4 and 5. Only the date parts count, so an end date before
                            // the start date adds it under no day.
                            for (var day = prescription.StartDate.Date; day <= prescription.EndDate.Date; day = day.AddDays(1))
                            {
                                if (!newAllPrescriptionsDictionary.ContainsKey(day))
                                {
                                    newAllPrescriptionsDictionary[day] = new List<Prescription>();
                                }
                                newAllPrescriptionsDictionary[day].Add(prescription);
                                // The day's list is re-sorted after each addition, by start hour
                                // only. OrderBy is stable, so prescriptions with the same hour
                                // keep the order they arrived in.
                                newAllPrescriptionsDictionary[day] = newAllPrescriptionsDictionary[day].OrderBy(item => item.StartDate.Hour).ToList();
                            }
                        }
                    }

                    // Published only once the new dictionary is fully built. When the reply is not
                    // successful, the earlier dictionary stays in place.
                    AllPrescriptionsDictionary = newAllPrescriptionsDictionary;
                }

                // Runs whenever the checks above pass, even if the success flags are false, so the
                // chosen day is then shown from the kept dictionary.
                LoadDataSelectedDay();
            }
            else if (result == null)
            {
                // The error dialog appears only for a missing response; a response that fails the
                // other checks shows nothing here.
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }

            IsLoading = false;
        }

        private void LoadDataSelectedDay()
        {
            List<Prescription> itemsToShow = new List<Prescription>();
            // The lookup matches only when SelectedDate has no time part, because keys are stored
            // as bare dates.
            if (AllPrescriptionsDictionary != null && AllPrescriptionsDictionary.ContainsKey(SelectedDate))
            {
                foreach (var item in AllPrescriptionsDictionary[SelectedDate])
                {
                    itemsToShow.Add(item);
                }
            }

            // When the day has no key the list is emptied, also after a reload.
            SelectedDatePrescriptions.Reset(itemsToShow);
            SelectedDayHasPrescriptions = SelectedDatePrescriptions.Count > 0;
        }

    }
}
