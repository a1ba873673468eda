// Stand-in for the SmartLocalization plug-in: one language that the game ships (a file src/Localization/<languageCode>.txt).
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }
}
