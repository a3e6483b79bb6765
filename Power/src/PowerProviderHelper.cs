/*
 * Classifies power provider types: every type except Unknown and GUIPowerProvider counts as
 * automated. Manual is the negation of automated, so Unknown also counts as manual. The extension
 * methods wrap the same check.
 */
namespace Power
{
    public static class PowerProviderHelper
    {
        public static bool IsAutomatedPowerProvider(PetsPowerDataStructure.PowerProviderType provider)
        {
            return !(provider == PetsPowerDataStructure.PowerProviderType.Unknown ||
                     provider == PetsPowerDataStructure.PowerProviderType.GUIPowerProvider);
        }

        public static bool IsAutomatedProvider(this PetsPowerDataStructure.PowerProviderType provider)
        {
            return IsAutomatedPowerProvider(provider);
        }

        public static bool IsManualProvider(this PetsPowerDataStructure.PowerProviderType provider)
        {
            return !IsAutomatedProvider(provider);
        }
    }
}
