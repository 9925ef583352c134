using System;
using System.IO;
using BELDEREN.Common.Core.Interfaces;
using Newtonsoft.Json;

namespace BELDEREN.Common.Core.Managers
{
    /// <summary>
    /// Loads a set of labels from a JSON file embedded in the assembly that declares T.
    /// </summary>
    public class LanguageManager<T> where T : ILanguage
    {
        #region Properties
        public T Language { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// resourceName is the manifest name of the embedded file, e.g.
        /// "TelvaLin.Coach.Data.Resources.Languages.en.json".
        /// </summary>
        public LanguageManager(string resourceName)
        {
            var assembly = typeof(T).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new InvalidOperationException($"The language file {resourceName} is not embedded in {assembly.GetName().Name}.");

                using (var reader = new StreamReader(stream))
                {
                    Language = JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
        }
        #endregion
    }
}
