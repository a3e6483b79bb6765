namespace ixvotec
{
    /// <summary>
    /// Selects which event wtmessage raises; values outside these four are ignored.
    /// </summary>
    public enum MessageType { Info, Error, Warning, Debug }

    // WHERE THE APPLICATION SENDS INFOS ****************************************
    public delegate void IInfoEventHandler(string info);


    // WHERE THE APPLICATION SENDS ERRORS ***************************************
    public delegate void IErrorEventHandler(string info);


    // WHERE THE APPLICATION SENDS WARNINGS *************************************
    public delegate void IWarningEventHandler(string info);

    // WHERE THE APPLICATION SENDS DEBUG TEXT ***********************************
    public delegate void IDebugEventHandler(string info);

    // ENABLE THE TEST PROGRESS BAR  AND SET ITS RANGE ***************************
    public delegate void IEnableTestProgressBar(int maxVal);

    // DISABLE THE TEST PROGRESS BAR *********************************************
    public delegate void IDisableTestProgressBar();

    // UPDATE THE TEST PROGRESS BAR ********************************
    public delegate void IUpdateProgressBar(int val);

    // UPDATE THE ACTIVE INTERFACE TEXT BOX ********************************
    public delegate void IActiveInterfaceName(string interfaceName);

    // THE PROCESS FINISHED ******************************************************
    public delegate void ProcessFinished(bool wasError);



    //INTERFACE DEFINITIONS *****************************************************

    // The project load and unload interface
    public interface IProjectsInterface
    {
        /// <summary>
        /// Called when a project is loaded; hostIFtype tells the project which kind of host
        /// interface it runs under.
        /// </summary>
        void Init(int hostIFtype);
        /// <summary>
        /// Called when a project is unloaded, paired with Init.
        /// </summary>
        void UnInit();
    }

}
