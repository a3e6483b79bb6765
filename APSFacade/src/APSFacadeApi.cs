namespace APSFacade
{
    /// <summary>
    /// APSFacade API for .NET applications
    /// </summary>
    public class APSFacadeApi
    {
        #region Enums

        /// <summary>
        /// ME状态
        /// </summary>
        public enum MEState
        {
            ME_ON = 0,
            ME_OFF = 1
        }

        /// <summary>
        /// 系统状态
        /// </summary>
        public enum SystemState
        {
            S0 = 0,    // 노트북시스템의 정상 작업상태, CPU가 명령을 실행하고 시스템메모리와 기타 장치들과 상호작용
            S3 = 1,    // Suspend to RAM
            S4 = 2,    // Suspend to Disk
            S5 = 3,    // Soft Off
            /// <summary>
            /// These are plain sequential values, not flags. S4_S5 (4) is not S4 | S5, which would
            /// give 2 | 3 = 3, the value of S5.
            /// </summary>
            S4_S5 = 4,
            G3 = 5,
            S5_G3 = 6
        }

        /// <summary>
        /// APS 버전
        /// </summary>
        public enum APSGeneration
        {
            APS_2_1_OR_EARLIER = 0,
            APS_3_0 = 1
        }

        #endregion

        private static APSFacadeApi _instance = null;

        private APSFacadeApi()
        {
             
        }

        /// <summary>
        /// Creates the single instance on the first call and returns that same object afterwards.
        /// The private constructor makes this the only way to get one.
        /// </summary>
        public static APSFacadeApi GetInstance()
        {
            if (_instance == null)
            {
                _instance = new APSFacadeApi();
            }

            return _instance;
        }

        /// <summary>
        /// 장치를 초기화한다
        /// </summary>
        public void InitializeDevice()
        {

        }

        /// <summary>
        /// 장치를 닫는다
        /// </summary>
        public void CloseDevice()
        {

        }

        /// <summary>
        /// 전원버튼
        /// </summary>
        /// <param name="holdTime">전원버튼 지속시간(초)</param>
        public void PressPowerButton(int holdTime)
        {

        }

        /// <summary>
        /// 리셋버튼
        /// </summary>
        /// <param name="holdTime">리셋버튼 지속시간(초)</param>
        public void PressResetButton(int holdTime)
        {

        }

        /// <summary>
        /// AcOnly로 AC전원 연결한다.
        /// </summary>
        public void ConnectAcOnly()
        {

        }

        /// <summary>
        /// DCOnly로 DC전원을 연결한다.
        /// </summary>
        public void ConnectDcOnly()
        {

        }

        /// <summary>
        /// AC전원과 DC전원 연결
        /// </summary>
        public void ConnectAcAndDc()
        {

        }

        /// <summary>
        /// AC전원과 DC전원 절단
        /// </summary>
        public void DisconnectAcAndDc()
        {

        }

        /// <summary>
        /// 시스템의 상태를 얻는다
        /// </summary>
        /// <returns>시스템의 상태</returns>
        public SystemState GetSystemState()
        {
            // Always G3, no matter which power or button calls came before.
            return SystemState.G3;
        }

        /// <summary>
        /// ME상태를 얻는다
        /// </summary>
        /// <returns>ME상태</returns>
        public MEState GetMeState()
        {
            // Always ME_ON, even while GetSystemState reports G3.
            return MEState.ME_ON;
        }

        /// <summary>
        /// Port80을 읽는다
        /// </summary>
        /// <returns>port80의 값</returns>
        public int ReadPort80()
        {
            // Always 0, whatever state the system is reported in.
            return 0;
        }

        /// <summary>
        /// LED 그룹을 켠다
        /// </summary>
        /// <param name="ledsCombinationBitmap">켜지는 LED</param>
        public void LightOnLEDGroup(int ledsCombinationBitmap)
        {

        }

        /// <summary>
        /// Image를 SPI Flash에 굽는다
        /// </summary>
        /// <param name="imagePath">Image파일 경로</param>
        public void BurnImage(string imagePath)
        {

        }

        /// <summary>
        /// Flash ROM 내용을 읽는다.
        /// </summary>
        /// <param name="outputPath">Image 파일 저장경로</param>
        public void DumpImage(string outputPath)
        {

        }

        /// <summary>
        /// flash rom 내용을 읽고 image파일과 검사한다.
        /// </summary>
        /// <param name="imagePath">Image파일 경로</param>
        /// <returns>Image검증결과</returns>
        public bool VerifyImage(string imagePath)
        {
            // Always true for any path, including null or a file that does not exist.
            return true;
        }

        /// <summary>
        /// 测试机的版本
        /// </summary>
        public static APSGeneration DetectGeneration()
        {
            // Static and never touches the device, so it can be called before GetInstance. It
            // always reports APS_2_1_OR_EARLIER.
            return APSGeneration.APS_2_1_OR_EARLIER;
        }
    }
}
