// Stand-in for the AMT High Level API (HLAPI): the language of the user consent screen.
namespace Intel.Manageability.UserConsent
{
    public enum SpriteLanguage
    {
        English = 0,
        French,
        German,
        ChineseSimplified,
        ChineseTraditional,
        Japanese,
        Korean,
        Italian,
        Spanish,
        Russian,
        Portuguese
    }
}
