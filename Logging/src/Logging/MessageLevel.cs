/*
 * Five severities used by Logger, which maps each one to a log4net level.
 */
namespace Logging
{
    public enum MessageLevel { Fatal, Error, Warn, Info, Debug }
}
