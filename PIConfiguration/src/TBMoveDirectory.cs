/*
 * Copies a directory tree into RootPath. Exec calls Copy with an empty source and RootPath as the
 * target, and Copy wraps both paths in DirectoryInfo objects. CopyDirectory then recurses depth
 * first: it creates each target folder and copies every file over any file of the same name.
 * CopyDirectory returns true whenever it completes. Exec does not catch IO failures, so they
 * propagate from Exec as exceptions.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIConfiguration
{
    [TestBlock(Name = "MoveDirectory", Description = "Move a directory into a new destenation")]
    class TBMoveDirectory : ITestBlock
    {
        public string RootPath { get; set; }

        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            logger.LogAction("Moving MPS to PETS directory");

            bool moved = Copy("", RootPath);
            if (moved)
            {
                logger.LogResult("PASS:MPS moved successfuly");
            }
            else
            {
                logger.LogResult("Failed:Issue happend while moving");
            }
            return moved;
        }

        public bool Copy(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo source = new DirectoryInfo(sourceDirectory);
            DirectoryInfo target = new DirectoryInfo(targetDirectory);
            return CopyDirectory(source, target);
        }

        /// <summary>
        /// Recursively copy all files and sub directories of source into target.
        /// </summary>
        public bool CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            // CreateDirectory does nothing when the folder already exists, so a repeated run
            // merges into the existing target.
            Directory.CreateDirectory(target.FullName);

            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }

            foreach (DirectoryInfo subDirectory in source.GetDirectories())
            {
                // CreateSubdirectory returns the new or existing child folder, and that folder
                // becomes the target for the recursive copy of this subtree.
                DirectoryInfo targetSubDirectory = target.CreateSubdirectory(subDirectory.Name);
                CopyDirectory(subDirectory, targetSubDirectory);
            }

            return true;
        }
    }
}
