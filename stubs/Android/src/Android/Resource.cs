// Stand-in for Android.Resource (the framework's public resource ids) of Mono.Android.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int Message = 16908299;
            public const int Title = 16908310;
        }

        public sealed partial class Color
        {
            public const int Black = 17170444;
            public const int Transparent = 17170445;
            public const int White = 17170443;
        }

        public sealed partial class String
        {
            public const int Cancel = 17039360;
            public const int No = 17039369;
            public const int Ok = 17039370;
            public const int Yes = 17039379;
        }
    }
}
