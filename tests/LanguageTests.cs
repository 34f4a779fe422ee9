/*
 * Tests the language layer of two libraries: a static CLanguage that saves a chosen language,
 * loads its text file and can report to a native logger, and a disposable CMLanguage that reads
 * text by id from a folder. CLanguage keeps global state, so each test that changes it restores
 * English in a finally block, and the assembly attribute turns off parallel runs so tests never
 * overlap on that state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using guardxcslib;
using mguardxlib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Read before any folder is set, so this id is expected to yield an empty string.
        /// </summary>
        const uint ScanResultClean = 588;
        /// <summary>
        /// Relative folder holding the language files.
        /// </summary>
        const string ImageFolder = @"..\image\";

        [Fact]
        public void J9_LanguageIsLoadedSavedAndReloaded()
        {
            CLanguage.SaveLanguage("en");
            CLanguage.LoadLanguageFile();
            Assert.Equal("en", CLanguage.Language);
            Assert.Equal("This e-mail was scanned by %s. No threats were found.", CLanguage.Get(vuText.WINTEXT_SCAN_RESULT_CLEAN));
            try
            {
                CLanguage.SaveLanguage("de");
                // The check passes with an uppercase code and before the file is reloaded.
                Assert.True(CLanguage.IsCurrentLanguage("DE"));
                CLanguage.LoadLanguageFile();
                Assert.Equal("de", CLanguage.Language);
                Assert.StartsWith("WARNUNG: %s", CLanguage.Get(vuText.WINTEXT_SCAN_RESULT_INFECTED));
                // Available languages come back in the order de, en.
                Assert.Equal(new[] { "de", "en" }, CLanguage.GetAvailableLanguages());
                Assert.Equal("Deutsch", CLanguage.GetNativeName("de"));
                Assert.Equal("English", CLanguage.GetNativeName("en"));
            }
            finally
            {
                CLanguage.SaveLanguage("en");
                CLanguage.LoadLanguageFile();
            }
        }

        /// <summary>
        /// StdCall with Unicode strings so native code can call the delegate with a wide string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate void LogSink(string message);

        [Fact]
        public void KeptLanguageWithoutFileLoadsEnglishAndTellsTheLogger()
        {
            // Start from a loaded English state before attaching the logger, so Assert.Single
            // below sees only the fallback message.
            CLanguage.LoadLanguageFile();
            List<string> messages = new List<string>();
            // The delegate is held in a local and kept alive by GC.KeepAlive until the logger is
            // cleared; if collected, the native pointer would dangle.
            LogSink sink = messages.Add;
            CLanguage.SetLogger(Marshal.GetFunctionPointerForDelegate(sink));
            try
            {
                CLanguage.SaveLanguage("xx");
                CLanguage.LoadLanguageFile();
                Assert.Equal("en", CLanguage.Language);
                // Exactly one message is logged, and it names the missing language in quotes.
                Assert.Contains("\"xx\"", Assert.Single(messages));
            }
            finally
            {
                CLanguage.SaveLanguage("en");
                CLanguage.LoadLanguageFile();
                CLanguage.SetLogger(IntPtr.Zero);
                GC.KeepAlive(sink);
            }
        }

        [Fact]
        public void MissingTextOrLanguageReadsAsEmpty()
        {
            using (CMLanguage language = new CMLanguage())
            {
                Assert.Equal("", language.GetString(ScanResultClean));
                language.SetPath(ImageFolder);
                // LoadLanguage returns the code it loaded.
                Assert.Equal("en", language.LoadLanguage());
                // Unknown ids and unknown language names read as empty rather than throwing.
                Assert.Equal("", language.GetString(2));
                Assert.Equal("", language.GetString(100000));
                Assert.Equal("", language.GetNativeName("xx"));
            }
        }
    }
}
