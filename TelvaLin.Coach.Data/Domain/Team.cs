/*
 * Team option with an Id and a display Value. Only Selected raises PropertyChanged, through
 * NotifiableObject, so bindings see selection changes but not renames.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class Team : NotifiableObject
    {
        private bool selected;
        public Guid Id { get; set; }
        public string Value { get; set; }

        public bool Selected
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }
    }
}
