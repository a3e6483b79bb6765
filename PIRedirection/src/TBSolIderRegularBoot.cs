/*
 * Declares the settings of a manual test block that opens an SOL and IDER session and then boots
 * normally. The settings cover the image kind and path, the choice between a reset and a power-up,
 * several switches, a stoppable delay and the ME configuration block.
 */
using System.Runtime.CompilerServices;

using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;
using SmartPacket = Amt.SmartPacket.SmartPacket;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability.BootControl;
using Intel.Manageability;
using TDK = Intel.PeTS.TDK;
using Amt;
using Intel.Manageability.Redirection;

namespace PIRedirection
{
    /// <summary>
    /// Kind of disk image chosen through the Image property.
    /// </summary>
    public enum ImageType
    {
        Iso,
        Img
    }

	[TDK.TestBlock(Name = "SOL-IDERRegularBoot", Description = "Open SOL IDER session and reboot to default", Manual = true)]
	public class TBSolIderRegularBoot : TDK.StoppableTB, TDK.ITestBlock
	{
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TBSolIderRegularBoot));
		private const double defaultDelay = 5000.0;
        private IAMTInstance _amt;

        public string PuttyDirectory { get; set; }

        public ImageType Image { get; set; }

        public string ImagePath { get; set; }

        public bool Reset { get; set; }

        public bool Inverted { get; set; }

        public bool UseDefaultCdDrive { get; set; }

        public bool OpenSolSession { get; set; }

        /// <summary>
        /// Marked as the block's stoppable timeout.
        /// </summary>
        [TDK.StoppableTimeout]
        public double Delay { get; set; }

        [TDK.ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
	}
}
