/*
 * A static front over one shared CMLanguage instance that also caches the current language code.
 * LoadLanguageFile sets the search path and stores the code the library loads; SaveLanguage sets a
 * code and caches it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using mguardxlib;

namespace guardxcslib
{
    static class CLanguage
    {
        /// <summary>
        /// Stays "en" until LoadLanguageFile or SaveLanguage runs.
        /// </summary>
        static string _language = "en";

        public static string Language { get { return _language; } }

        public static string Get(vuText textid)
        {
            return cmLanguage.GetString((uint)textid);
        }

        public static void LoadLanguageFile()
        {
            // The path must be set before LoadLanguage so that the library looks in that folder.
            SetPath(@"..\image\");
            _language = cmLanguage.LoadLanguage();
        }

        public static void SaveLanguage(string languageCountryCode)
        {
            cmLanguage.SetCurrentLanguage(languageCountryCode);
            _language = languageCountryCode;
        }

        public static void SetPath(string path)
        {
            cmLanguage.SetPath(path);
        }
        public static List<string> GetAvailableLanguages()
        {
            return cmLanguage.GetAvailableLanguages();
        }
        public static string GetNativeName(string lang){
            return cmLanguage.GetNativeName(lang);
        }

        public static bool IsCurrentLanguage(string lang)
        {
            // Compares case-insensitively through ToUpper, so "EN" matches "en". A null lang
            // throws.
            return lang.ToUpper().Equals(_language.ToUpper());
        }

        public static void SetLogger(IntPtr logger)
        {
            cmLanguage.SetLogger(logger);
        }

        public static CMLanguage cmLanguage = new CMLanguage();

    }
}
