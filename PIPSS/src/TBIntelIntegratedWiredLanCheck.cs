/*
 * Checks that a set of PCH soft strap values for the integrated wired LAN match the values
 * expected for the user's board, logging each step and returning pass or fail. Exec reads the
 * answer source from the automation configuration; the ImageValues source hands the whole check to
 * TestFlow, and any other source runs the checks here. Answers come either from an answer sheet
 * file or from yes/no dialogs and a port selection form, which UserDialogManager opens by calling
 * back into CreateAndDisplayGUI. That callback leaves the chosen port in the shared _formAnswers
 * field for Exec to read. The checks run in a fixed order, the first mismatch returns false, and
 * any exception in the interactive path is logged and turns into a failure.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Utils;
using Utils.FIT;
using Utils.ResultsLog;
using PIPSS.PSSForms;

namespace PIPSS
{
    /// <summary>
    /// The attribute gives the block its name and description and sets Manual to true. The strap
    /// values and paths are plain settable properties, and Exec reads them as they stand when it is
    /// called.
    /// </summary>
    [TestBlock(
        Name = "IntelIntegratedWiredLanCheck",
        Description = "Verify correct configuration of PCH SoftStraps related to Intel Integrated Wired LAN",
        Manual = true
        )]
    class TBIntelIntegratedWiredLanCheck : ITestBlock, ITBHandleGUI, IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Answers from the most recent port question, shared by CreateAndDisplayGUI, which stores
        /// the form's answers, and Exec, which either stores the answer sheet row here or reads
        /// what the callback left. The two sources use different layouts, so Exec indexes it
        /// differently depending on LoadAnswerSheetEnabled. As an instance field it keeps the last
        /// run's answers until the next run replaces them.
        /// </summary>
        ArrayList _formAnswers;
        /// <summary>
        /// Used as the caption of every yes/no dialog and as the title and window text of the port
        /// selection form.
        /// </summary>
        string testBlockTitle = "Intel Integrated Wired LAN Check";

        #region Properties

        #region User params
        /// <summary>
        /// The strap values below are compared with fixed numbers in Exec, and Exec never changes
        /// them. SMLink0Enable is read only when the LAN is reported as used, where it must be 1
        /// for every LPH value as the first strap check of that path.
        /// </summary>
        public uint SMLink0Enable { get; set; }
        /// <summary>
        /// Read only for LPH "Purley" in the used path, where it must be 0.
        /// </summary>
        public uint IESMLink0Enable { get; set; }
        /// <summary>
        /// Read only in the used path, for every LPH value, and must be 100. Purley reads it in its
        /// own block after the IE SMLink0 check, while other values read it right after SMLink0.
        /// </summary>
        public uint GbEPHYSMBusAddress { get; set; }
        /// <summary>
        /// Read only in the used path, for every LPH value, and must be 112.
        /// </summary>
        public uint GbEMACSMBusAddress { get; set; }
        /// <summary>
        /// Read by every LPH value except Purley: it must be 1 when the LAN is used and 0 when it
        /// is not.
        /// </summary>
        public uint GbeMACSMBusAddressEnable { get; set; }
        /// <summary>
        /// This and the LCD enable below are read only for Purley, and both must be 1 whether or
        /// not the LAN is used.
        /// </summary>
        public uint GbELCPHYSMBusAddressEnable { get; set; }
        public uint GbELCDPHYSMBusAddressEnable { get; set; }
        /// <summary>
        /// Read for every LPH value in both paths; only the expected value depends on whether the
        /// LAN is used.
        /// </summary>
        public uint PHYConnection { get; set; }
        /// <summary>
        /// Must be 1 when the LAN is used and 0 when it is not. The used path skips it for CFL-H,
        /// ICL-LP and TGL-LP, and the unused path skips it only for CFL-H and TGL-LP.
        /// </summary>
        public uint IntelPHYOverPCIeEnable { get; set; }
        /// <summary>
        /// Read for every LPH value in both paths, either in the non-Purley block or in the Purley
        /// block.
        /// </summary>
        public uint IntelIntegratedWiredLANEnable { get; set; }
        /// <summary>
        /// The single port select strap used by the generic port check, for LPH values without a
        /// per-port block. It must equal the chosen port index, except that an index above 4 passes
        /// for any value from 5 to 7.
        /// </summary>
        public uint GBEPCIePortSelect { get; set; }
        /// <summary>
        /// The per-port select straps are read only by the per-platform port switches, and only the
        /// strap of the chosen port is read. TGL-LP, ICL-LP and CFL-H expect 8, and CML-V expects
        /// the port's index in its list, so Port 4 expects 0.
        /// </summary>
        public uint GBEPCIePort4Select { get; set; }
        /// <summary>
        /// Read for CML-V at index 1, where it must be 1, and for CFL-H at index 0, where it must
        /// be 8.
        /// </summary>
        public uint GBEPCIePort5Select { get; set; }
        /// <summary>
        /// Read only for TGL-LP and ICL-LP at index 0, where it must be 8.
        /// </summary>
        public uint GBEPCIePort7Select { get; set; }
        /// <summary>
        /// Read only for TGL-LP and ICL-LP at index 1, where it must be 8.
        /// </summary>
        public uint GBEPCIePort8Select { get; set; }
        /// <summary>
        /// Read by all four per-port platforms: 8 at index 2 on TGL-LP and ICL-LP, 2 at index 2 on
        /// CML-V, and 8 at index 1 on CFL-H.
        /// </summary>
        public uint GBEPCIePort9Select { get; set; }
        /// <summary>
        /// Read for CML-V at index 3, where it must be 3, and for CFL-H at index 2, where it must
        /// be 8.
        /// </summary>
        public uint GBEPCIePort12Select { get; set; }
        /// <summary>
        /// Read for ICL-LP and CFL-H at index 3, where it must be 8, and for CML-V at index 4,
        /// where it must be 4.
        /// </summary>
        public uint GBEPCIePort13Select { get; set; }
        /// <summary>
        /// Read only for ICL-LP at index 4, where it must be 8.
        /// </summary>
        public uint GBEPCIePort14Select { get; set; }
        /// <summary>
        /// Checked in every run that reaches a GPD11 step. Which of 0 and 1 passes depends on the
        /// platform group, the LAN-used answer and, in the used path, the GPD11 routing answer.
        /// </summary>
        public uint GPD11 { get; set; }
        /// <summary>
        /// Platform selector compared by exact, case-sensitive string equality throughout Exec; a
        /// value that matches none of the named cases takes the default port list and the generic
        /// port check. Exec writes "LP" back to this property when it is null, so the change
        /// outlives the run.
        /// </summary>
        public string LPH { get; set; }

        #endregion

        #region Auto params

        /// <summary>
        /// Copied into LoadAnswerSheetEnabled at the start of each Exec. When true, no dialog or
        /// form is shown and all answers come from the file at AnswerSheetPath.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        /// <summary>
        /// Each question in answer-sheet mode builds a new AnswerSheet from this path and calls
        /// LoadAnswersFromFile again, so a single run may load the same step row up to three times.
        /// </summary>
        public string AnswerSheetPath { get; set; }
        public List<uint> IntegratedLanResult { get; set; }
        /// <summary>
        /// Set from the automation configuration at the start of Exec. Only ImageValues changes the
        /// flow, and every other value runs the interactive checks.
        /// </summary>
        private TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// This path and ImagePath are passed only to TestFlow in ImageValues mode and are read
        /// nowhere else here.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        public string ImagePath { get; set; }
        #endregion

        #endregion

        #region Private properties
        /// <summary>
        /// The per-run copy of UseAnswerSheet that all three question points in Exec test.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }
        #endregion

        #region ITestBlock Members

        /// <summary>
        /// Returns true only when every check on the chosen path passes. Each mismatch logs a Fail
        /// or No result and returns false at once, so later checks are never logged. In the
        /// interactive mode a thrown exception is caught and logged, and the result is false. In
        /// ImageValues mode the logger is handed to TestFlow unchanged.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // AnswerSource comes from the automation configuration. If parsing fails, the
                // property keeps its previous value (the enum default on first run), and the test
                // goes on after logging.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                // The configuration value is read a second time here only to put the rejected text
                // in the log message. Enum.Parse throws for null, empty or unknown names, but a
                // numeric string parses even when no member has that value.
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"), System.Array.Empty<object>());
            }
            // gpd11Inverted is computed before LPH gets its "LP" default, so a null LPH gives false here.
            // The GPD11 checks read it, and for these four values the expected GPD11 value is the
            // inverse of every other value: 0 when the controller is used, 1 when it isn't.
            bool gpd11Inverted = LPH == "CNL-LP" || LPH == "CFL-H" || LPH == "ICL-LP" || LPH == "TGL-LP";
            bool Pass = false;
            // A null LPH falls back to "LP". No branch below tests for "LP", so it follows the
            // generic path: the default port list and the 3-bit GBEPCIePortSelect check.
            if (LPH == null)
                LPH = "LP";
            // Every later answer decision in this run tests this copy, not UseAnswerSheet itself.
            LoadAnswerSheetEnabled = UseAnswerSheet;
            switch (TestAnswerSource)
            {
                // In ImageValues mode the strap checks are delegated to the image-driven flow.
                // None of the interactive logic below runs.
                case TestAnswersSource.ImageValues:
                    // This return sits outside the try block that guards the default branch, so an
                    // exception from TestFlow is not caught here and leaves Exec to its caller.
                    // TestFlow also receives this block itself, along with the two paths and the
                    // step name.
                    return new TestFlow(TestFlowSheetPath, FitStepsName.StepsName.IntelIntegratedLanCheck, ImagePath, this).Exec(ref logger);
                default:
                    // Everything from here to the final return is guarded. A thrown exception,
                    // such as a missing answer sheet entry or a dialog closed without an answer,
                    // lands in the catch below and yields false.
                    try
                    {
                        // Each LogAction here is followed by one LogResult; the catch below relies
                        // on this pairing through WaitingAction when an exception interrupts a
                        // step.
                        logger.LogAction("Check If using the Intel Integrated Wired LAN solution");
                        var isIntelIntegratedLanEnabled = false;
                        if (LoadAnswerSheetEnabled)
                        {
                            // The entry goes through Convert.ToInt32 before Convert.ToBoolean, so
                            // an entry that Convert.ToInt32 cannot convert throws, and the run
                            // fails through the catch.
                            var answerSheet = new AnswerSheet(AnswerSheetPath);
                            // The first answer sheet entry is a number converted to bool: 0 means
                            // not used, and any other integer means used.
                            isIntelIntegratedLanEnabled = Convert.ToBoolean(Convert.ToInt32((answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.IntelIntegratedLan))[0]));
                        }
                        else
                        {
                            // DisplayYesNoQuestion throws when the dialog is closed without Yes or
                            // No, so no answer is never read as No.
                            isIntelIntegratedLanEnabled = this.DisplayYesNoQuestion("Are you using the Intel integrated wired LAN solution?");
                        }
                        logger.LogResult(isIntelIntegratedLanEnabled ? "Yes" : "No");

                        #region Check if SM Bus Access to Intel Integrated Wired LAN PHY port is enabled
                        // The used path runs the enable and address checks, the port question and
                        // the GPD11 routing question. The else branch further down runs the
                        // disabled-configuration checks and asks no further question.
                        if (isIntelIntegratedLanEnabled)
                        {
                            // A value other than 1 ends the run here, before any address check is
                            // logged.
                            logger.LogAction("Check if SMLink0 is Enabled?");
                            if (SMLink0Enable == 1)
                            {
                                logger.LogResult("Yes, SMLink0 is Enabled");
                                Pass = true;
                            }
                            else
                            {
                                logger.LogResult("No, SMLink0 is Disabled");
                                // A failing check returns directly without touching Pass, so the
                                // false comes from the return itself.
                                return false;
                            }

                            // Purley does its PHY address, LC/LCD enables and LAN-enable checks in
                            // its own block further down, after the common MAC address and PHY
                            // connection checks. Every other LPH value runs this block first.
                            if (LPH != "Purley")
                            {

                                // {0:X} formats the uint as uppercase hex, so a failing value of
                                // 101 is logged as 0x65.
                                logger.LogAction("Check GbE PHY SMBus Address value");
                                // 100 decimal is 0x64, which the log prints in hex.
                                // GbEMACSMBusAddress below is checked against 112, which is 0x70.
                                if (GbEPHYSMBusAddress == 100)
                                {
                                    logger.LogResult("Pass, GbE PHY SMBus Address value is 0x{0:X}.", GbEPHYSMBusAddress);
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GbE PHY SMBus Address value is 0x{0:X}.", GbEPHYSMBusAddress);
                                    return false;
                                }

                                // The MAC address enable must be 1 here and 0 in the unused path;
                                // Purley reads it in neither path.
                                logger.LogAction("Check if Gbe MAC SMBus Address is Enabled?");
                                if (GbeMACSMBusAddressEnable == 1)
                                {
                                    logger.LogResult("Yes, Gbe MAC SMBus Address is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Gbe MAC SMBus Address is Disabled");
                                    return false;
                                }

                                logger.LogAction("Check if Intel® Integrated wired LAN is Enabled?");
                                // IntelIntegratedWiredLANEnable is active-low: 0 means enabled and
                                // 1 means disabled. The "not used" path below expects 1.
                                if (IntelIntegratedWiredLANEnable == 0)
                                {
                                    logger.LogResult("Yes, Intel® Integrated wired LAN is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® Integrated wired LAN is Disabled");
                                    return false;
                                }
                            }
                            

                            // The MAC address and PHY connection checks below run for every LPH
                            // value, Purley included, after the non-Purley block above. A failing
                            // value such as 113 is logged as 0x71.
                            logger.LogAction("Check GbE MAC SMBus Address value");
                            if (GbEMACSMBusAddress == 112)
                            {
                                logger.LogResult("Pass, GbE MAC SMBus Address value  is 0x{0:X}.", GbEMACSMBusAddress);
                                Pass = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, GbE MAC SMBus Address value is 0x{0:X}.", GbEMACSMBusAddress);
                                return false;
                            }

                            logger.LogAction("Check PHY Connection value");
                            // In the "used" path the PHY connection strap must be 2 (10b). In the
                            // "not used" path it must be 0.
                            if (PHYConnection == 2)
                            {
                                logger.LogResult("Pass, PHY Connection value is {0}b.", Convert.ToString(PHYConnection, 2));
                                Pass = true;
                            }
                            else
                            {
                                // A failing value such as 3 is logged as 11b. The uint goes to the
                                // long overload of Convert.ToString, which takes the base.
                                logger.LogResult("Fail, PHY Connection value is {0}b.", Convert.ToString(PHYConnection, 2));
                                return false;
                            }

                            // The single & still evaluates both sides. For bools the result
                            // matches &&, so only CFL-H, ICL-LP and TGL-LP skip this check.
                            if (LPH != "CFL-H"&LPH != "ICL-LP" && LPH != "TGL-LP")
                            {
                                logger.LogAction("Check if Intel® PHY Over PCIe is Enabled?");
                                if (IntelPHYOverPCIeEnable == 1)
                                {
                                    logger.LogResult("Yes, Intel® PHY Over PCIe is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® PHY Over PCIe is Disabled");
                                    return false;
                                }
                            }
                             
                            // The order inside this block decides which failure is logged first
                            // when several Purley straps are wrong at once.
                            if (LPH == "Purley")
                            {
                                // Here the expected value is 0, the opposite of the SMLink0 check
                                // at the start of this path.
                                logger.LogAction("Check if IE SMLink0 is Disabled?");
                                if (IESMLink0Enable == 0)
                                {
                                    logger.LogResult("Yes, IE SMLink0 is Disabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, IE SMLink0 is Enabled");
                                    return false;
                                }

                                // Same check and expected value as in the non-Purley block; only
                                // its position in the order differs.
                                logger.LogAction("Check GbE PHY SMBus Address value");
                                if (GbEPHYSMBusAddress == 100)
                                {
                                    logger.LogResult("Pass, GbE PHY SMBus Address value is 0x{0:X}.", GbEPHYSMBusAddress);
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GbE PHY SMBus Address value is 0x{0:X}.", GbEPHYSMBusAddress);
                                    return false;
                                }


                                // Both the LC and the LCD PHY address enables must be 1, and the
                                // unused path expects the same values for Purley.
                                logger.LogAction("Check if GbE LC PHY SMBus Address Enable?");
                                if (GbELCPHYSMBusAddressEnable == 1)
                                {
                                    logger.LogResult("Yes, GbE LC PHY SMBus Address is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, GbE LC PHY SMBus Address is Disabled");
                                    return false;
                                }

                                logger.LogAction("Check if GbE LCD PHY SMBus Address Enable?");
                                if (GbELCDPHYSMBusAddressEnable == 1)
                                {
                                    logger.LogResult("Yes, GbE LCD PHY SMBus Address is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, GbE LCD PHY SMBus Address is Disabled");
                                    return false;
                                }

                                // Same active-low rule as in the non-Purley block: 0 passes.
                                logger.LogAction("Check if Intel® Integrated wired LAN is Enabled?");
                                if (IntelIntegratedWiredLANEnable == 0)
                                {
                                    logger.LogResult("Yes, Intel® Integrated wired LAN is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® Integrated wired LAN is Disabled");
                                    return false;
                                }
                            }
                            

                        #endregion

                            #region Check Which PCIe* port Intel PHY is Attached to and that the corresponding softstrap is correct

                            // The port question is asked only in the used path, after every strap
                            // check above has passed.
                            logger.LogAction("What PCIe* port is the Intel® PHY attached?");
                            // Holds an index into portNames, not a port number; the per-platform
                            // checks below translate it.
                            int portNumber;
                            // The position in this list is the index the user or answer sheet
                            // returns. The per-platform switches below map that index to a port,
                            // so list order and case numbers must stay in step. For example, on
                            // CFL-H index 2 is "Port 12" and checks GBEPCIePort12Select.
                            var portNames = new List<string>() { "Port 3", "Port 4", "Port 5", "Port 9", "Port 10", "Reserved" };

                            // CML-V has no Reserved entry, so its index range is 0 to 4.
                            if (LPH == "CML-V") {
                                portNames = new List<string>() { "Port 4", "Port 5", "Port 9", "Port 12", "Port 13"};
                            }
                            // This is an if, not else-if. The TGL-LP chain that follows begins a
                            // new chain, so each LPH value still matches exactly one list. New
                            // platforms must be added to the else-if chain or the default list
                            // will not be replaced.
                            if (LPH == "ICL-LP")
                            {
                                portNames = new List<string>() { "Port 7", "Port 8", "Port 9", "Port 13", "Port 14" };
                            }
                            // TGL-LP offers three ports, so its valid indices are 0 to 2.
                            if (LPH == "TGL-LP")
                            {
                                portNames = new List<string>() { "Port 7", "Port 8", "Port 9" };
                            }
                            else if (LPH == "H")
                            {
                                // "H" keeps a Reserved entry at index 5, which the generic check
                                // accepts for port select values 5 to 7.
                                portNames = new List<string>() { "Port 4", "Port 5", "Port 9", "Port 12", "Port 13", "Reserved" };
                            }
                            else if (LPH == "CFL-H")
                            {
                                // CFL-H lists four ports, handled by its own switch with indices 0
                                // to 3.
                                portNames = new List<string>() { "Port 5", "Port 9", "Port 12", "Port 13" };
                            }
                            else if (LPH == "CNL-LP")
                            {
                                // CNL-LP lists the same five ports as ICL-LP but has no per-port
                                // block, so its index goes to the generic GBEPCIePortSelect check.
                                // For example, index 3 ("Port 13") passes only when that strap is
                                // 3.
                                portNames = new List<string>() { "Port 7", "Port 8", "Port 9", "Port 13", "Port 14" };
                            }
                            else if (LPH == "Purley")
                            {
                                // Purley also uses the generic check: choosing "Port 8" at index 3
                                // requires GBEPCIePortSelect to be 3, logged as 11b.
                                portNames = new List<string>() { "Port 3", "Port 4", "Port 5","Port 8","Port 11", "Reserved" };
                            }
                            

                            // The answer sheet replaces the form entirely, and its row is stored
                            // in _formAnswers so both sources end up in the same field.
                            if (LoadAnswerSheetEnabled)
                            {
                                _formAnswers = new AnswerSheet(AnswerSheetPath).LoadAnswersFromFile(AnswerSheet.SKLStepNames.IntelIntegratedLan);
                                // The answer sheet row for this step is read by position. Index 0
                                // is the "LAN used" answer, index 1 is the port index into portNames,
                                // and index 2 is the GPD11 routing answer. Reordering the sheet
                                // columns changes what each check reads.
                                portNumber = Convert.ToInt32(_formAnswers[1]);
                            }
                            else
                            {
                                // Index 1 is the only index CreateAndDisplayGUI handles; any other
                                // index would leave _formAnswers null.
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                                // CreateAndDisplayGUI fills _formAnswers during this synchronous
                                // call. Index 0 of the form's answers is the chosen port index. If
                                // the GUI call never sets the field, it stays null and the
                                // indexing throws, which the outer catch logs as a failure.
                                portNumber = Convert.ToInt32(_formAnswers[0]);
                            }

                            // -1 means the user closed the form without choosing. Any other value
                            // is used directly as an index into portNames, so it must be below
                            // portNames.Count or the lookup throws.
                            if (portNumber != -1)
                            {
                                // An index below -1 throws from the list indexer just like an
                                // index past the end, and the catch turns it into a failure.
                                logger.LogResult(portNames[portNumber]);
                            }
                            else
                            {
                                // This result completes the port action, and the run fails without
                                // reaching the GPD11 question.
                                logger.LogResult("USER DIDNOT ENTER INPUT");
                                return false;
                            }
                            // The action text names the chosen port, for example "Port 12" for
                            // index 2 on CFL-H, while the checks below work on the index.
                            logger.LogAction("Verify PCIe* port is the Intel® PHY attached as '{0}'; check softstrap(s):", portNames[portNumber]);
                            if (LPH == "TGL-LP")
                            {
                                // Indices 0 to 2 map to Port 7, Port 8 and Port 9, matching the
                                // TGL-LP list above.
                                switch (portNumber)
                                {
                                    case 0:
                                        // On TGL-LP and ICL-LP the per-port select strap is
                                        // expected to be 8 for the chosen port. Only the strap of
                                        // the selected port is checked; the other ports' straps
                                        // are not checked.
                                        if (GBEPCIePort7Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 7 Select value is {0:X}.", GBEPCIePort7Select);
                                            Pass = true;
                                            // goto LPH skips both the remaining per-platform
                                            // switches and the generic GBEPCIePortSelect check.
                                            // Each platform block therefore has to jump to the
                                            // GPD11 question itself, and must never fall through
                                            // to the generic check.
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 7 Select value is {0:X}.", GBEPCIePort7Select);
                                            return false;
                                        }


                                    // Index 1 is Port 8 in the TGL-LP list.
                                    case 1:
                                        if (GBEPCIePort8Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 8 Select value is {0:X}.", GBEPCIePort8Select);
                                            Pass = true;
                                            goto LPH;

                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 8 Select value is {0:X}.", GBEPCIePort8Select);
                                            return false;

                                        }

                                    // Index 2 is Port 9, the last TGL-LP entry.
                                    case 2:
                                        if (GBEPCIePort9Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            return false;
                                        }
                                    // An index outside the listed ports goes straight to the GPD11
                                    // check without any port strap check, and that still counts as
                                    // passing.
                                    default:
                                        goto LPH;
                                }
                            }

                            // ICL-LP checks indices 0 to 4 against Port 7, 8, 9, 13 and 14, each
                            // expecting 8; the first three cases match the TGL-LP block.
                            if (LPH == "ICL-LP")
                            {
                                switch (portNumber)
                                {
                                    case 0:
                                        if (GBEPCIePort7Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 7 Select value is {0:X}.", GBEPCIePort7Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 7 Select value is {0:X}.", GBEPCIePort7Select);
                                            return false;
                                        }


                                    case 1:
                                        if (GBEPCIePort8Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 8 Select value is {0:X}.", GBEPCIePort8Select);
                                            Pass = true;
                                            goto LPH;

                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 8 Select value is {0:X}.", GBEPCIePort8Select);
                                            return false;

                                        }

                                    case 2:
                                        if (GBEPCIePort9Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            return false;
                                        }

                                    // Index 3 on ICL-LP is Port 13. CNL-LP lists the same port at
                                    // index 3, but its index goes to the generic check instead.
                                    case 3:
                                        if (GBEPCIePort13Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            Pass = true;
                                            goto LPH;

                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            return false;

                                        }

                                    // Index 4 is Port 14, the last ICL-LP entry and the only case
                                    // that reads GBEPCIePort14Select.
                                    case 4:
                                        if (GBEPCIePort14Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 14 Select value is {0:X}.", GBEPCIePort14Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 14 Select value is {0:X}.", GBEPCIePort14Select);
                                            return false;
                                        }
                                    default:
                                        goto LPH;
                                }
                            }
                            // CML-V reaches this switch only after the TGL-LP and ICL-LP blocks
                            // above did not match.
                            if (LPH == "CML-V")
                            {
                                switch (portNumber)
                                {
                                    case 0:
                                        // Unlike the other platforms, CML-V expects each port's
                                        // select strap to equal the list index: Port 4 gives 0,
                                        // Port 5 gives 1, Port 9 gives 2, Port 12 gives 3, and
                                        // Port 13 gives 4.
                                        if (GBEPCIePort4Select == 0)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 4 Select value is {0:X}.", GBEPCIePort4Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 4 Select value is {0:X}.", GBEPCIePort4Select);
                                            return false;
                                        }

                                    case 1:
                                        if (GBEPCIePort5Select == 1)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 5 Select value is {0:X}.", GBEPCIePort5Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 5 Select value is {0:X}.", GBEPCIePort5Select);
                                            return false;
                                        }

                                    // Port 9 on CML-V expects 2, while TGL-LP and ICL-LP expect 8
                                    // for the same strap.
                                    case 2:
                                        if (GBEPCIePort9Select == 2)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            return false;
                                        }
                                    // Index 3 is Port 12 here. A strap of 8 fails on CML-V, though
                                    // the same strap passes on CFL-H.
                                    case 3:
                                        if (GBEPCIePort12Select == 3)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 12 Select value is {0:X}.", GBEPCIePort12Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 12 Select value is {0:X}.", GBEPCIePort12Select);
                                            return false;
                                        }

                                    // Port 13 expects 4 on CML-V, while the same strap must be 8
                                    // on ICL-LP and CFL-H.
                                    case 4:
                                        if (GBEPCIePort13Select == 4)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            return false;
                                        }

                                    // As on the other platforms, an index without a case skips the
                                    // strap check and goes straight to the GPD11 question.
                                    default:

                                        goto LPH;
                                }
                            }
                          
                            // Port 5, Port 9, Port 12, Port 13
                            if (LPH == "CFL-H"  && LPH != "ICL-LP")
                            {
                                // CFL-H indices 0 to 3 map to Port 5, 9, 12 and 13, each expecting
                                // 8. For example, choosing index 2 reads GBEPCIePort12Select and
                                // passes only when it is 8.
                                switch (portNumber)
                                {
                                    case 0:
                                        if (GBEPCIePort5Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 5 Select value is {0:X}.", GBEPCIePort5Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 5 Select value is {0:X}.", GBEPCIePort5Select);
                                            return false;
                                        }

                                    case 1:
                                        if (GBEPCIePort9Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 9 Select value is {0:X}.", GBEPCIePort9Select);
                                            return false;
                                        }

                                    case 2:
                                        if (GBEPCIePort12Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 12 Select value is {0:X}.", GBEPCIePort12Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 12 Select value is {0:X}.", GBEPCIePort12Select);
                                            return false;
                                        }
                                    case 3:
                                        if (GBEPCIePort13Select == 8)
                                        {
                                            logger.LogResult("Pass, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            Pass = true;
                                            goto LPH;
                                        }
                                        else
                                        {
                                            logger.LogResult("Fail, GBE PCIe* Port 13 Select value is {0:X}.", GBEPCIePort13Select);
                                            return false;
                                        }

                                    default:

                                        goto LPH;
                                }
                                    
                            }

                            // This is the generic path for platforms without a per-port strap
                            // block, such as the default, "H", CNL-LP and Purley. A single
                            // GBEPCIePortSelect strap must equal the chosen index. Only the
                            // index-0 success jumps to LPH; the other successes reach the label by
                            // falling through.
                            if (portNumber == 0)
                            {
                                // Index 0 needs a strap value of 0, logged as 0b.
                                if (GBEPCIePortSelect == 0)
                                {
                                    logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    Pass = true;
                                    goto LPH;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    return false;
                                }
                            }
                            else if (portNumber == 1)
                            {
                                // Index 1 needs 1, logged as 1b; on Purley that index is Port 4.
                                if (GBEPCIePortSelect == 1)
                                {
                                    logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    return false;
                                }


                            }
                            else if (portNumber == 2)
                            {
                                // Index 2 needs 10b; in the default list that index is Port 5.
                                if (GBEPCIePortSelect == 2)
                                {
                                    logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    return false;
                                }

                            }
                            else if (portNumber == 3)
                            {
                                // Index 3 needs 11b, which is Port 9 in the default list and Port
                                // 8 on Purley.
                                if (GBEPCIePortSelect == 3)
                                {
                                    logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    return false;
                                }
                            }
                            else if (portNumber == 4)
                            {
                                // Index 4 needs 100b; on "H" and CNL-LP that index is Port 13 and
                                // Port 14.
                                if (GBEPCIePortSelect == 4)
                                {
                                    logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                    return false;
                                }
                            }
                            else if ((GBEPCIePortSelect >= 5) && (GBEPCIePortSelect <= 7))
                            {
                                logger.LogResult("Pass, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                Pass = true;
                            }
                            else
                            {
                                // A strap outside 5 to 7 fails, and its binary form is logged.
                                logger.LogResult("Fail, GBE PCIe* Port Select value is {0}b.", Convert.ToString(GBEPCIePortSelect, 2));
                                return false;
                            }

#endregion
                        // Every port-check path ends here, by goto or by falling through. The
                        // GPD11 routing question reuses isIntelIntegratedLanEnabled, so from here
                        // on that variable means "GPD11 is routed", not "LAN is used".
                        LPH:
                            logger.LogAction("Check If GPD11 from PCH routed to LAN_DISABLE_N on the Intel wired LAN PHY? (Requires Schematic Review)");
                            isIntelIntegratedLanEnabled = false;
                            // The answer decides whether GPD11 is expected in its enabled state or
                            // in its disabled state.
                            if (LoadAnswerSheetEnabled)
                            {
                                var answerSheet = new AnswerSheet(AnswerSheetPath);
                                // Index 2 of the answer sheet row holds the GPD11 routing answer.
                                isIntelIntegratedLanEnabled = Convert.ToBoolean(Convert.ToInt32((answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.IntelIntegratedLan))[2]));
                            }
                            else
                            {
                                // Closing this dialog without Yes or No throws, so the run fails
                                // instead of assuming the PHY is not routed.
                                isIntelIntegratedLanEnabled = this.DisplayYesNoQuestion("Is GPD11 from PCH routed to LAN_DISABLE_N on the Intel wired LAN PHY? (Requires Schematic Review)");
                            }
                            logger.LogResult(isIntelIntegratedLanEnabled ? "Yes" : "No");

                            #region Check If Intel wired LAN is used
                            // Routed means the GPD11 strap must show the enabled configuration.
                            // Not routed means it must show the disabled one, the same state the
                            // unused path expects.
                            if (isIntelIntegratedLanEnabled)
                            {
                                // Example: on CNL-LP with GPD11 routed, 0 passes and 1 fails,
                                // while on "H" the same answer needs 1.
                                if (gpd11Inverted)
                                {
                                    logger.LogAction("Check if LAN PHY Power Control GPD11 Signal Configuration is Enabled?");
                                    if (GPD11 == 0)
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                       return false;
                                    }
                                }
                                else
                                {
                                    // All other LPH values, including the "LP" fallback, use the
                                    // plain polarity, where 1 means enabled.
                                    logger.LogAction("Check if LAN PHY Power Control GPD11 Signal Configuration is Enabled?");
                                    if (GPD11 == 1)
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                        return false;
                                    }
                                }
                            }
                            #endregion
                            #region Check If Intel wired LAN is not used
                            else
                            { 
                                // Example: with GPD11 not routed, CFL-H expects 1, while CML-V
                                // expects 0 in the branch below.
                                if (gpd11Inverted)
                                {
                                    logger.LogAction("Check if LAN PHY Power Control GPD11 Signal Configuration is Disabled?");
                                    if (GPD11 == 1)
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        return false;
                                    }
                                }
                                else
                                {
                                    logger.LogAction("Check if LAN PHY Power Control GPD11 Signal Configuration is Disabled?");
                                    if (GPD11 == 0)
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        return false;
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            // When the LAN is not used, Purley skips the GPD11, MAC enable and LAN
                            // enable checks. Instead it checks the LC/LCD PHY enables and the
                            // disabled LAN strap after the common checks.
                            if (LPH != "Purley")
                            {

                                // For LPH values other than Purley, GPD11 must show its disabled
                                // state here without a routing question, and it is checked before
                                // the MAC and LAN enables.
                                logger.LogAction("Check if LAN PHY Power Control GPD11 Signal Configuration is Disabled?");
                                if(gpd11Inverted)
                                {
                                    if (GPD11 == 1)
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (GPD11 == 0 )
                                    {
                                        logger.LogResult("Yes, LAN PHY Power Control GPD11 Signal Configuration is Disabled");
                                        Pass = true;
                                    }
                                    else
                                    {
                                        logger.LogResult("No, LAN PHY Power Control GPD11 Signal Configuration is Enabled");
                                        return false;
                                    }

                                }

                                // The MAC SMBus address enable must be 0 here, the opposite of the
                                // used path.
                                logger.LogAction("Check if Gbe MAC SMBus Address is Disabled?");
                                if (GbeMACSMBusAddressEnable == 0)
                                {
                                    logger.LogResult("Yes, Gbe MAC SMBus Address is Disabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Gbe MAC SMBus Address is Enabled");
                                    return false;
                                }

                                // Active-low again: 1 means disabled, so 1 passes here.
                                logger.LogAction("Check if Intel® Integrated wired LAN is Disabled?");

                                if (IntelIntegratedWiredLANEnable == 1)
                                {
                                    logger.LogResult("Yes, Intel® Integrated wired LAN is Disabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® Integrated wired LAN is Enabled");
                                    return false;
                                }
                            }

                            // From here on, the checks apply to every LPH value in the unused
                            // path, Purley included. The PHY connection must be 0, logged as 0b.
                            logger.LogAction("Check PHY Connection value");

                            if (PHYConnection == 0)
                            {
                                logger.LogResult("Pass, PHY Connection value is {0}b.", Convert.ToString(PHYConnection, 2));
                                Pass = true;
                            }
                            else
                            {
                                logger.LogResult("Fail, PHY Connection value is {0}b.", Convert.ToString(PHYConnection, 2));
                                return false;
                            }

                            // The "not used" path skips the PHY-over-PCIe check only for CFL-H and
                            // TGL-LP. ICL-LP is still checked here, unlike in the "used" path.
                            if (LPH != "CFL-H"&&LPH != "TGL-LP")
                            {
                                logger.LogAction("Check if Intel® PHY Over PCIe is Disabled?");

                                if (IntelPHYOverPCIeEnable == 0)
                                {
                                    logger.LogResult("Yes, Intel® PHY Over PCIe is Disabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® PHY Over PCIe is Enabled");
                                    return false;
                                }
                            }
                            // Purley's unused-path checks come last: the LC and LCD enables must
                            // still be 1, and the LAN enable must read 1 for disabled.
                            if (LPH == "Purley")
                            {
                                logger.LogAction("Check if GbE LC PHY SMBus Address Enable?");
                                if (GbELCPHYSMBusAddressEnable == 1)
                                {
                                    logger.LogResult("Yes, GbE LC PHY SMBus Address is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, GbE LC PHY SMBus Address is Disabled");
                                    return false;
                                }

                                logger.LogAction("Check if GbE LCD PHY SMBus Address Enable?");
                                if (GbELCDPHYSMBusAddressEnable == 1)
                                {
                                    logger.LogResult("Yes, GbE LCD PHY SMBus Address is Enabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, GbE LCD PHY SMBus Address is Disabled");
                                    return false;
                                }

                                logger.LogAction("Check if Intel® Integrated wired LAN is Disabled?");
                                if (IntelIntegratedWiredLANEnable == 1)
                                {
                                    logger.LogResult("Yes, Intel® Integrated wired LAN is Disabled");
                                    Pass = true;
                                }
                                else
                                {
                                    logger.LogResult("No, Intel® Integrated wired LAN is Enabled");
                                    return false;
                                }
                            }
                        }

                        // Reaching this point means no check returned false. Each earlier Pass =
                        // true only records the latest step.
                        Pass = true;
                    }
                    catch (Exception ex)
                    {

                        // Braces are replaced because the logger treats its message as a format
                        // string. A literal { or } in an exception text would otherwise break
                        // formatting.
                        string errorMessageString = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));
                        // If an action was logged without a result, the error becomes that
                        // action's result. Otherwise a new action and result pair is written so
                        // the error is not left without an action.
                        if (logger.WaitingAction)
                        {
                            logger.LogResult(errorMessageString);
                        }
                        else
                        {
                            logger.LogActionAndResult("Error has been found while running the Test Step", errorMessageString);
                        }
                        // Any exception counts as a failure, even when every check logged before
                        // it passed.
                        Pass = false;
                    }

                    // Reached after the last check passes or after the catch; failing checks
                    // return earlier and never get here.
                    return Pass;

            }
        }
        /// <summary>
        /// Create and display YesNo question
        /// </summary>
        /// <param name="questionMsg">question message</param>
        /// <returns>Yes or No</returns>
        private bool DisplayYesNoQuestion(string questionMsg)
        {
            // Shows a yes/no dialog with the block title as caption and waits for its response.
            DialogResponse res = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YES_NO, questionMsg, testBlockTitle);

            // Any response other than YES or NO, such as closing the dialog, throws. Exec's catch
            // turns that into a logged failure instead of a silent "No".
            if (res != DialogResponse.YES && res != DialogResponse.NO)
            {
                throw new Exception("User did not produce input to the presented question");
            }

            // Only YES maps to true; NO is the one other value that can get here.
            return res == DialogResponse.YES;
        }
        #endregion

        #region ITBHandleGUI Members

        /// <summary>
        /// This is called back through UserDialogManager. Index 1 shows the port selection form for
        /// the current LPH. _formAnswers is cleared first so an earlier answer is never reused.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
           
            _formAnswers = null;
            // An args object of another type gives null here, and the method returns with
            // _formAnswers still null.
            GUIEventArgs guiArgs = args as GUIEventArgs;
            if (guiArgs == null)
            {
                return;
            }
            // Only index 1 shows a form, and the single call in Exec passes 1.
            if (guiArgs.Index == 1)
            {
                
                // Here GBEPCIePortSelect names the form type, not the uint property of the same
                // name, because a new expression needs a type. The form receives the title and
                // LPH, which Exec has already set to "LP" if it was null.
                using (var form = new GBEPCIePortSelect(testBlockTitle, LPH))
                {
                    form.Text = testBlockTitle;
                    // ShowDialog blocks until the form closes. Its DialogResult is not checked, so
                    // the answers are read whether the form was accepted or just closed.
                    form.ShowDialog();
                    // The answers are copied out before the using block disposes the form.
                    _formAnswers = form.Answers;
                }
            }

        }

        #endregion

        #region IManualOrAutomatedTeststep Members

        /// <summary>
        /// Decided by ManualOrAutomatedTeststep.IsManualPSS on each read, not by the Manual = true
        /// setting in the attribute.
        /// </summary>
        public bool IsManual
        {
            get { return ManualOrAutomatedTeststep.IsManualPSS(); }
        }

        #endregion

        #region GUIEventArgs (private class)

        /// <summary>
        /// This carries the dialog index to CreateAndDisplayGUI. Only index 1 is handled.
        /// </summary>
        private class GUIEventArgs : EventArgs
        {
            /// <summary>
            /// Stores the index that tells CreateAndDisplayGUI which form to show.
            /// </summary>
            public GUIEventArgs(int index)
            {
                Index = index;
            }

            /// <summary>
            /// The property is settable, but nothing shown here changes it after construction.
            /// </summary>
            public int Index { get; set; }
        }

        #endregion        


    }
}
