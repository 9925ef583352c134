using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Enums;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Body diagram where the player marks painful areas. Its first child flips between the front
    /// and the back of the body; then comes one area per InjuryZone, selected while Injuries holds
    /// an injury of that zone on the side shown. Tapping an area adds or removes that injury.
    /// IsFrontView raises PropertyChanged, so a two-way binding sees the flips.
    /// </summary>
    public class InjuriesView : LinearLayout, INotifyPropertyChanged
    {
        #region Variables
        private bool isFrontView = true;
        private FastObservableCollection<Injury> injuries;
        private TextView sideButton;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructors
        public InjuriesView(Context context) : this(context, null)
        {
        }

        public InjuriesView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            sideButton = new TextView(Context);
            sideButton.Click += (sender, e) => IsFrontView = !IsFrontView;
            AddView(sideButton);

            foreach (InjuryZone zone in Enum.GetValues(typeof(InjuryZone)))
            {
                var area = new TextView(Context) { Text = zone.ToString(), Tag = (int)zone };
                area.Click += (sender, e) => ToggleInjury(zone);
                AddView(area);
            }

            Draw();
        }

        protected InjuriesView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the front of the body is shown.
        /// </summary>
        public bool IsFrontView
        {
            get => isFrontView;
            set
            {
                if (isFrontView == value)
                {
                    return;
                }

                isFrontView = value;
                Draw();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A disabled diagram shows its marks only: its areas take no taps, while the Front/Back
        /// toggle still turns it.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                for (var i = 1; i < ChildCount; i++)
                {
                    GetChildAt(i).Enabled = value;
                }
            }
        }

        /// <summary>
        /// The marked injuries; taps add to and remove from this collection, and its changes are
        /// shown.
        /// </summary>
        public FastObservableCollection<Injury> Injuries
        {
            get => injuries;
            set
            {
                if (injuries != null)
                {
                    injuries.CollectionChanged -= OnInjuriesChanged;
                }

                injuries = value;
                if (injuries != null)
                {
                    injuries.CollectionChanged += OnInjuriesChanged;
                }

                Draw();
            }
        }
        #endregion

        #region Private methods
        private void ToggleInjury(InjuryZone zone)
        {
            if (injuries == null)
            {
                return;
            }

            var injury = injuries.FirstOrDefault(item => item.InjuryZone == zone && item.IsBack == !isFrontView);
            if (injury != null)
            {
                injuries.Remove(injury);
            }
            else
            {
                injuries.Add(new Injury(zone, !isFrontView));
            }
        }

        private void OnInjuriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Draw();
        }

        private void Draw()
        {
            sideButton.Text = isFrontView ? "Front" : "Back";
            for (var i = 1; i < ChildCount; i++)
            {
                var area = GetChildAt(i);
                var zone = (InjuryZone)(int)area.Tag;
                area.Selected = injuries != null && injuries.Any(item => item.InjuryZone == zone && item.IsBack == !isFrontView);
            }
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
