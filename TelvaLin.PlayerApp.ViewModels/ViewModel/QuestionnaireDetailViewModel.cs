/*
 * Shows one feedback questionnaire for answering or viewing, and sends the answers back.
 * LoadDataAsync takes the summary handed over by navigation, chooses edit or display mode from its
 * dates, fetches the full questionnaire and fills QuestionList with editable models sorted by
 * Order. The send command copies each model's answer back onto the matching domain question and
 * saves the domain object. feedbackQuestionnaire is the state the two halves share, so a send
 * works only after a load has stored one.
 */
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class QuestionnaireDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Player-specific service used both to fetch the full questionnaire and to save the
        /// answered one.
        /// </summary>
        private readonly IPlayerDataService dataServicePlayer;
        private readonly LanguageManager<PlayerLanguage> playerLanguageManager;

        /// <summary>
        /// Kept between loads so a later LoadDataAsync with no navigation parameter can still
        /// reload the same questionnaire.
        /// </summary>
        private FeedbackQuestionnaireSummary feedbackQuestionnaireSummary;
        /// <summary>
        /// Domain object returned by the service; answers are written into it and it is what gets
        /// saved.
        /// </summary>
        private FeedbackQuestionnaire feedbackQuestionnaire;
        private string name;
        private VisualizationMode mode;

        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }

        public TelvaLin.PlayerApp.Data.Enums.VisualizationMode ViewMode
        {
            get => mode; set => Set(ref mode, value);
        }

        public RelayCommand SendQuestionaireCommand { get; private set; }
        public FastObservableCollection<FeedbackQuestionModel> QuestionList { get; private set; }

        public QuestionnaireDetailViewModel(IPlayerDataService dataServicePlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager, LanguageManager<PlayerLanguage> playerLanguageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
            this.playerLanguageManager = playerLanguageManager;
            QuestionList = new FastObservableCollection<FeedbackQuestionModel>();
            // The async lambda lets the command start the save; the command itself does not wait
            // for it to finish.
            SendQuestionaireCommand = new RelayCommand(async () => await SendQuestionaireAsync());
        }

        public override async Task LoadDataAsync()
        {
            // When the navigation parameter yields null, the `??` keeps the summary from the
            // previous load, for example when the page is shown again after returning to it.
            feedbackQuestionnaireSummary = navigationService.GetAndRemoveParameter<FeedbackQuestionnaireSummary>() ?? feedbackQuestionnaireSummary;

            if (feedbackQuestionnaireSummary != null)
            {
                // Editable when the start day is today or earlier and the end day lies no more
                // than QUESTIONNAIRE_EXPIRATION_DAYS days in the past; with a value of 3, a
                // questionnaire that ended three days ago is still editable and one that ended
                // four days ago is display-only.
                bool canBeEdited = (feedbackQuestionnaireSummary.StartDateTime.Date <= DateTime.Now.Date) && (feedbackQuestionnaireSummary.EndDateTime.Date >= DateTime.Now.Date.AddDays(-Constants.QUESTIONNAIRE_EXPIRATION_DAYS));

                ViewMode = canBeEdited ? VisualizationMode.Edit : VisualizationMode.Display;

                // The request uses both the questionnaire id and its start time.
                var questionnaireResponse = await dataServicePlayer.GetFeedbackQuestionnaire(feedbackQuestionnaireSummary.QuestionnaireId, feedbackQuestionnaireSummary.StartDateTime);

                // On a missing or rejected response, Name and QuestionList keep whatever they held
                // before.
                if (questionnaireResponse != null && questionnaireResponse.Data != null && CheckServiceResponse(questionnaireResponse.Data))
                {
                    feedbackQuestionnaire = questionnaireResponse.Data.Result;
                    Name = feedbackQuestionnaire.QuestionnaireName;

                    // Reset replaces the whole list at once, in ascending Order.
                    QuestionList.Reset(ConvertQuestionModels(feedbackQuestionnaire.Questions).OrderBy(q => q.Order));
                }
            }
            else
            {
                ViewMode = VisualizationMode.Display;
                // The view is set to display mode before the exception leaves the method.
                throw new Exception("null questionaire found");
            }
        }

        private async Task SendQuestionaireAsync()
        {
            // The save sends the domain questionnaire, not the view models, so the answers must be
            // copied across first.
            AddResponsesToQuestions();
            var result = await dataServicePlayer.SaveFeedbackQuestionnaire(feedbackQuestionnaire);

            // Success needs a transport success plus a true result flag; every other outcome shows
            // the connection error dialog.
            if (result != null && result.WasSuccessful && result.Data != null && result.Data.Result)
            {
                // Closing the success dialog navigates back to the previous page.
                dialogService.ShowSuccess(languageManager.Language.Title.Sent, playerLanguageManager.Language.TxtLabel.QuestionnarieSent, languageManager.Language.NotificationLabel.Close, new RelayCommand(() => navigationService.GoBack()));
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }
        }

        private IList<FeedbackQuestionModel> ConvertQuestionModels(IList<FeedbackQuestion> questions)
        {
            List<FeedbackQuestionModel> feedbackQuestionModels = new List<FeedbackQuestionModel>();
            // A null question list gives an empty list, so the view shows no questions.
            if (questions == null) return feedbackQuestionModels;
            foreach (var item in questions)
            {
                feedbackQuestionModels.Add(item.ConvertToModel());
            }
            return feedbackQuestionModels;
        }

        private void AddResponsesToQuestions()
        {
            foreach (var question in QuestionList)
            {
                // Questions are matched by Order, and the answer goes to the first domain question
                // with that Order.
                feedbackQuestionnaire.Questions.FirstOrDefault(q => q.Order == question.Order).Answer = question.Answer;
                // Blank observations do not overwrite observations already stored on the domain
                // question.
                if (!string.IsNullOrWhiteSpace(question.Observations))
                {
                    feedbackQuestionnaire.Questions.FirstOrDefault(q => q.Order == question.Order).Observations = question.Observations;
                }
            }
        }
    }
}
