using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Core.Data
{
    /// <summary>
    /// The localised labels shared by every app, grouped by use.
    /// </summary>
    public class Language : ILanguage
    {
        #region Groups
        /// <summary>
        /// Dialog titles.
        /// </summary>
        public class TitleGroup
        {
            public string Error { get; set; }
            public string Success { get; set; }
            public string Sent { get; set; }
        }

        public class ErrorMsgGroup
        {
            public string UnableConnectServer { get; set; }
        }

        public class MsgGroup
        {
            public string DataSubmitted { get; set; }
        }

        public class BtnLabelGroup
        {
            public string Ok { get; set; }
        }

        public class NotificationLabelGroup
        {
            public string Close { get; set; }
        }

        public class TxtLabelGroup
        {
            /// <summary>
            /// Greeting; {0} is the user's name.
            /// </summary>
            public string SalutationMessage { get; set; }

            /// <summary>
            /// The app's version; {0} is the version name.
            /// </summary>
            public string AppVersion { get; set; }

            /// <summary>
            /// The profile's fingerprint sign-in option.
            /// </summary>
            public string BiometricLabel { get; set; }
        }
        #endregion

        #region Properties
        public TitleGroup Title { get; set; }
        public ErrorMsgGroup ErrorMsg { get; set; }
        public MsgGroup Msg { get; set; }
        public BtnLabelGroup BtnLabel { get; set; }
        public NotificationLabelGroup NotificationLabel { get; set; }
        public TxtLabelGroup TxtLabel { get; set; }
        #endregion
    }
}
