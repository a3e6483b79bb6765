/*
 * Pauses for a key press when this process is the only one attached to its console, such as a
 * program started in its own console window.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace PelteRex.CommonResources
{
	public static class ConsoleHelper {
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern UInt32 GetConsoleProcessList(UInt32[] processList, UInt32 processCount);

		private static UInt32[] ConsoleProcessList() {
			UInt32[] processList = new UInt32[128];
			UInt32 processCount = GetConsoleProcessList(processList, (UInt32)processList.Length);
			// The Win32 call returns 0 on failure, which gives null and skips the pause.
			if (processCount >= 1) {
				return processList.Take((int)processCount).ToArray();
			}

			return null;
		}

		public static void WaitIfIsolatedConsole()
		{
			UInt32[] processList = ConsoleProcessList();
			if (processList != null && processList.Length == 1) {
				Console.Write("Press enter to continue...");
			    try
			    {
			        Console.ReadKey();
                }
                catch (Exception)
                {
                }
			}
		}
	}
}
