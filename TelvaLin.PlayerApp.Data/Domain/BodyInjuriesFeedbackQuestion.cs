/*
 * Holds a human-body feedback question and raises PropertyChanged whenever FrontBodySelected,
 * Injuries or InjuriesList is replaced. The constructor copies the question fields and has Init
 * create both collections. For a non-blank answer it then splits the text on ';', reads each piece
 * as a JSON Injury.InjuryAnswer and fills Injuries with the resulting Injury items. InjuriesList
 * starts empty and is not filled here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TelvaLin.PlayerApp.Data.Enums;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace TelvaLin.PlayerApp.Data.Domain
{
    public class BodyInjuriesFeedbackQuestion : FeedbackQuestionModel, INotifyPropertyChanged
    {
        #region Attributes

        private bool frontBodySelected;
        private FastObservableCollection<Injury> injuries;
        private FastObservableCollection<Injury> injuriesList;

        #endregion

        #region Properties

        public bool FrontBodySelected
        {
            get => frontBodySelected;
            set
            {
                frontBodySelected = value; 
                OnPropertyChanged();
            }
        }

        public FastObservableCollection<Injury> Injuries
        {
            get => injuries;
            set
            {
                injuries = value; 
                OnPropertyChanged();
            }
        }

        public FastObservableCollection<Injury> InjuriesList
        {
            get => injuriesList;
            set
            {
                injuriesList = value; 
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Init must run before the answer is parsed, because the last step calls Reset on the
        /// injuries field that Init creates. An answer of two JSON items joined by ';' yields two
        /// Injury entries, in the order they appear.
        /// </summary>
        public BodyInjuriesFeedbackQuestion(int order, Guid questionId, string question, string answer)
        {
            InputType = FeedbackQuestionDataType.HumanBody;
            FrontBodySelected = true;
            Order = order;
            QuestionId = questionId;
            Question = question;
            Answer = answer;
            Init();

            // A null, empty or whitespace answer leaves Injuries as the empty collection from
            // Init.
            if (string.IsNullOrWhiteSpace(answer)) return;

            var listAnswers = new List<Injury>();
            var answers = answer.Split(';');

            foreach (var individualAnswer in answers)
            {
                var eachAnswer = JsonConvert.DeserializeObject<Injury.InjuryAnswer>(individualAnswer);
                // The parse is case-sensitive and its result is ignored, so an unrecognised
                // PainZone gives the default InjuryZone value.
                Enum.TryParse(eachAnswer.PainZone, out InjuryZone injuryZone);
                listAnswers.Add(new Injury(injuryZone, eachAnswer.IsBack));
            }

            // Reset is called on the field, not the property, so this step raises no
            // PropertyChanged for Injuries.
            injuries.Reset(listAnswers);
        }

        #endregion

        #region Inits

        private void Init()
        {
            Injuries = new FastObservableCollection<Injury>();
            InjuriesList = new FastObservableCollection<Injury>();
        }

        #endregion

        #region ObsevableCollectionProperties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills name with the calling member, so each setter reports its own
        /// property name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
