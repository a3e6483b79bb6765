/*
 * Names entries valued 0 to 2, then 5 to 7; 3 and 4 are unnamed.
 */
namespace IsoThermLibrary
{
    public enum TjSensorConfig
    {
        FilterSettingsLSB,
        FilterSettingsMSB,
        ConvRateEMC1403LSB,
        ConvRateEMC1403MSB = 5,
        ConvRateLM95245LSB,
        ConvRateLM95245MSB
    }
}
