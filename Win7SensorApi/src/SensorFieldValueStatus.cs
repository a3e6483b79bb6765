/*
 * Two-member status enum for a sensor field value: Success or Exception.
 */
namespace Win7SensorApi
{
    public enum SensorFieldValueStatus
    {
        /// <summary>
        /// Success is zero, so default-initialized fields report Success.
        /// </summary>
        Success,
        Exception
    }
}
