// Stand-in for the AMT High Level API (HLAPI): the user consent settings that only the host
// itself may change.
namespace Intel.Manageability.UserConsent
{
    public interface ILocalUserConsent
    {
        SpriteLanguageSettings GetSpriteLanguage();
        void SetSpriteLanguage(SpriteLanguage language, Fallback fallback);
    }
}
