// Stand-in for the AMT High Level API (HLAPI): the user consent screen's language settings.
namespace Intel.Manageability.UserConsent
{
    public class SpriteLanguageSettings
    {
        public SpriteLanguageSettings(SpriteLanguage currentLanguage, Fallback fallback)
        {
            CurrentLanguage = currentLanguage;
            Fallback = fallback;
        }

        public SpriteLanguage CurrentLanguage { get; }
        public Fallback Fallback { get; }
    }
}
