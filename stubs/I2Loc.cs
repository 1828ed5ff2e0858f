// Stand-in for the I2 Localization plugin: the current language code and a small English term table.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Setting the code here only stores it, unlike the plugin, whose setter also switches the
        /// current language and relocalizes.
        /// </summary>
        public static string CurrentLanguageCode { get; set; } = "en";
    }

    public static class ScriptLocalization
    {
        static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>
        {
            ["en"] = new Dictionary<string, string>
            {
                ["SavingGame"] = "Saving Game...",
                ["GameSaved"] = "Game Saved",
                ["NumDays"] = "{0} Days",
                ["ButtonOkay"] = "Okay",
                ["The_Board"] = "The Board",
                ["LoadingUser"] = "Loading User...",
                ["LoadingStaff"] = "Loading Staff...",
                ["LoadingClubs"] = "Loading Clubs...",
                ["LoadingPlayers"] = "Loading Players...",
                ["LoadingFixtures"] = "Loading Fixtures...",
            },
        };

        // Looks the term up for the language part of the current code ("en-GB" -> "en"), falling back to English.
        static string Get([CallerMemberName] string term = null)
        {
            string code = (LocalizationManager.CurrentLanguageCode ?? "en").Split('-')[0].ToLowerInvariant();
            if (!tables.TryGetValue(code, out var table) || !table.ContainsKey(term)) table = tables["en"];
            return table.TryGetValue(term, out var text) ? text : term;
        }

        public static string SavingGame => Get();
        public static string GameSaved => Get();
        public static string NumDays => Get();
        public static string ButtonOkay => Get();
        public static string The_Board => Get();
        public static string LoadingUser => Get();
        public static string LoadingStaff => Get();
        public static string LoadingClubs => Get();
        public static string LoadingPlayers => Get();
        public static string LoadingFixtures => Get();
    }
}
