using System.ComponentModel;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIUFS
{    
    /// <summary>
    /// Decrease LUN size
    /// </summary>
    [TestBlock(Name = "DecreaseLunSize", Description = "Decrease size of LUN by factor of input LUN size and return in hexadecimal format")]
    public class TBDecreaseLunSize : ITestBlock
    {           
        #region Properties
        /// <summary>
        /// Input string value of size
        /// </summary>
        public string InputSize { get; set; }

        /// <summary>
        /// OutputSize
        /// </summary>
        public string OutputSize { get; set; }

        /// <summary>
        /// Factor to be decreased
        /// </summary>
        /// <value>
        /// Default value = 0.5
        /// </value>
        public double Factor
        {
            get 
            {                
                return _factor;
            }
            set
            {               
                _factor = value;
            }
        }
        #endregion

        #region Constants & Variables
        /// <summary>
        /// Factor value to decrease LUN size
        /// </summary>
        private double _factor = 0.5;
        #endregion


        #region Methods
        /// <summary>
        /// Exec 
        /// </summary>
        /// <param name="logger">IResultLogger</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Decrease Lun Size", "Start");
            if (string.IsNullOrEmpty(InputSize))
            {
                logger.LogActionAndResult("Decrease Lun Size fail ", "Input Size value is empty");
                return false;
            }
            // GetInt throws on unparsable text instead of returning false, so this step can fail
            // by exception.
            int size = LUNUtil.GetInt(InputSize);
            if (size == 0)
            {
                logger.LogActionAndResult("Decrease Lun Size fail ", "Input Size value {0} is invalid", size);
                return false;
            }
            // With the default factor 0.5, an input of "0x100" (256) gives 128, output as "0x80".
            var decreasedSize = (long)(size * _factor);
            if (decreasedSize == 0)
            {
                logger.LogActionAndResult("Decrease Lun Size fail ", "output Size value {0} is invalid", decreasedSize);
                return false;
            }
            // Only whole results parse back, so the result is truncated; an odd size such as 5
            // gives 2.
            OutputSize = LUNUtil.GetHex(decreasedSize.ToString());
            logger.LogActionAndResult("Decrease Lun Size completed ", "Success");
            return true;
        }
        #endregion

    }        
}
