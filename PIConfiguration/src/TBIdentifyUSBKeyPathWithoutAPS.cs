/*
 * Finds removable drives that are ready and report a size above zero, and stores the root name of
 * the first one in UsbKeyPath. It returns false, leaving UsbKeyPath unchanged, when none is found.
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
	[TestBlock(Name = "IdentifyUSBKeyPathWithoutAPS", Description = "Identify USB Key path without PETS power provider")]
	internal class TBIdentifyUSBKeyPathWithoutAPS : ITestBlock
	{
		public string UsbKeyPath { get; set; }

		public bool Exec(ref IResultLogger logger)
		{

			logger.LogAction("Identify the USB key on the current machine and validate it");
			var allDrives = DriveInfo.GetDrives();

			List<DriveInfo> validDrives = new List<DriveInfo>();

			foreach (var item in allDrives)
			{
				// IsReady is tested before TotalSize so the short-circuit avoids reading the size
				// of a drive that is not ready.
				if ((item.DriveType == DriveType.Removable) && (item.IsReady) && (item.TotalSize > 0))
				{
					validDrives.Add(item);
				}
			}

			if (validDrives.Count < 1)
			{
				logger.LogResult("Couldn't find a valid USB key on the machine.\nPlease Insert a valid USB Key on the machine.");
				return false;
			}

			// Only the first match in GetDrives order is used; other matching drives are ignored.
			logger.LogResult("A valid USB key was identified successfully, Path : " + validDrives[0].Name + " ");
			UsbKeyPath = validDrives[0].Name;
			return true;
		}
	}
}
