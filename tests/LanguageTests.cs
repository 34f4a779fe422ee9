using System.IO;
using mguardxlib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LanguageTests
    {
        const uint NativeLanguageName = 1;
        const uint ScanResultClean = 588;
        const uint ScanResultInfected = 589;
        const string ImageFolder = @"..\image\";

        [Fact]
        public void LoadsTheKeptLanguageAndItsTexts()
        {
            File.Delete(Path.Combine("..", "image", "language.txt"));
            using (CMLanguage language = new CMLanguage())
            {
                language.SetPath(ImageFolder);
                Assert.Equal("en", language.LoadLanguage());
                Assert.Contains("%s", language.GetString(ScanResultClean));
                Assert.StartsWith("WARNING", language.GetString(ScanResultInfected));

                language.SetCurrentLanguage("de");
                Assert.StartsWith("WARNING", language.GetString(ScanResultInfected));
                Assert.Equal("de", language.LoadLanguage());
                Assert.StartsWith("WARNUNG", language.GetString(ScanResultInfected));
                Assert.Equal("Deutsch", language.GetString(NativeLanguageName));
                language.SetCurrentLanguage("en");
            }
        }

        [Fact]
        public void ListsLanguagesWithNativeNames()
        {
            using (CMLanguage language = new CMLanguage())
            {
                language.SetPath(ImageFolder);
                Assert.Equal(new[] { "de", "en" }, language.GetAvailableLanguages());
                Assert.Equal("Deutsch", language.GetNativeName("de"));
                Assert.Equal("English", language.GetNativeName("en"));
                Assert.Equal("", language.GetNativeName("xx"));
            }
        }

        [Fact]
        public void MissingTextReadsAsEmpty()
        {
            using (CMLanguage language = new CMLanguage())
            {
                Assert.Equal("", language.GetString(ScanResultClean));
                language.SetPath(ImageFolder);
                language.LoadLanguage();
                Assert.Equal("", language.GetString(2));
                Assert.Equal("", language.GetString(100000));
            }
        }
    }
}
