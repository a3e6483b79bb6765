/*
 * Fixed user-facing texts for redirection tests: yes/no questions about a mapped IDER drive, the
 * SOL console output and BIOS behaviour when IDER boot media is missing, and an error for a
 * missing IDER boot option.
 */
namespace PIRedirection
{
    public static class RedirectionStrings
    {
        public static readonly string QUESTION_MAPPED_IDER = "Do you see an extra CD drive \" when you view \"My Computer\" on the system under test?";
        public static readonly string QUESTION_SOL = "Did the console output appear as expected?";
        public static readonly string ERROR_SET_IDER_OPTION = "No IDER boot option was set.";
        public static readonly string BIOS_MSG = "During an IDER boot, if the media is not available, should the BIOS continue to the next boot option?";
        public static readonly string IDER_CONT_QUES = "Did the BIOS continue to load the the operating system according to the boot option sequence?";
        public static readonly string IDER_STOP_QUES = "Did the BIOS halt with an error message indicating that no boot device is available?";

    }
}
