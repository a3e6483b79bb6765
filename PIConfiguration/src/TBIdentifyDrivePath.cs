/*
 * Lists every drive on the machine and keeps the fixed drives that are ready and report a size
 * above zero. Their root names are joined with commas into DrivesKeyPath. The step returns false
 * when no drive qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intel.PeTS.TDK;
using log4net;
using Utils.ResultsLog;

// for drive info
using System.IO;

namespace PIConfiguration
{
	[TestBlock(Name = "IdentifyDrivePath", Description = "Identify drives paths on the machine")]
	internal class TBIdentifyDrivePath : ITestBlock
	{
		private static readonly log4net.ILog _debugLog = LogManager.GetLogger(typeof(TBIdentifyDrivePath));
		public string DrivesKeyPath { get; set; }

		public bool Exec(ref IResultLogger logger)
		{

			logger.LogAction("Identify the USB key on the current machine and validate it");
			var allDrives = DriveInfo.GetDrives();

			List<DriveInfo> validDrives = new List<DriveInfo>();

			foreach (var item in allDrives)
			{
				// The label and format are read only for ready drives, because DriveInfo throws
				// for them on a drive that is not ready.
				_debugLog.DebugFormat("Name = {0}, Type= {1}, information= {2}, {3},{4}", item.Name, item.DriveType, item.RootDirectory, item.IsReady ? item.VolumeLabel : string.Empty, item.IsReady ? item.DriveFormat : string.Empty);

				// The && stops at IsReady, so TotalSize, which also throws on a drive that is not
				// ready, is read only for ready drives.
				if ((item.DriveType == DriveType.Fixed) && (item.IsReady) && (item.TotalSize > 0))
				{
					validDrives.Add(item);

					//add each drive found to the drive path. Subsequent drives are delimited using ","
					DrivesKeyPath = validDrives.Count == 1 ? item.Name : DrivesKeyPath + "," + item.Name;
				}
			}

			if (validDrives.Count < 1)
			{
				logger.LogResult("Couldn't find a valid drive on the machine.\nPlease Insert a valid drive on the machine.");
				return false;
			}

			logger.LogResult("Valid drives were identified {0}", DrivesKeyPath);
			return true;
		}
	}
}
