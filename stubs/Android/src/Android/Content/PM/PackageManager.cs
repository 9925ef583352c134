// Stand-in for Android.Content.PM.PackageManager and PackageInfo of Mono.Android: the installed app's
// package, as its manifest (Properties/AndroidManifest.xml, embedded as "AndroidManifest.xml" by the
// resource build step) declares it.
using System;
using System.Xml.Linq;
using Android.StandIn;

namespace Android.Content.PM
{
    /// <summary>Information about the packages installed on the device (here: the running app).</summary>
    public abstract class PackageManager : Java.Lang.Object
    {
        public abstract PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags);

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>What GetPackageInfo adds to the manifest values; the apps ask for none (0).</summary>
    [Flags]
    public enum PackageInfoFlags
    {
    }

    /// <summary>A package's manifest values.</summary>
    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    /// <summary>The package manager of the host: it knows the running app's package only.</summary>
    internal sealed class AppPackageManager : PackageManager
    {
        internal static readonly AppPackageManager Instance = new AppPackageManager();

        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public override PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var app = AppRuntime.Application?.GetType().Assembly;
            var stream = packageName == AppRuntime.PackageName ? app?.GetManifestResourceStream("AndroidManifest.xml") : null;
            if (stream == null) throw new NameNotFoundException(packageName);
            using (stream)
            {
                var manifest = XDocument.Load(stream).Root;
                return new PackageInfo
                {
                    VersionName = (string)manifest.Attribute(android + "versionName"),
                };
            }
        }
    }
}
