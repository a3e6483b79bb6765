/*
 * Checks how each SATA/PCIe combo port strap is set on a platform by comparing an answer for each
 * port with a soft-strap value supplied beforehand through properties. Exec first reads the answer
 * source from the automation settings. In image mode it hands the whole step to TestFlow.
 * Otherwise it walks the ports named by LPH, setting the shared questions and Choices fields for
 * each one. It then gets the answer from an AnswerSheet or from the dialog path, where
 * CreateAndDisplayGUI builds the form and stores the selection in _formAnswers, logs it, and
 * checks the answer's position against the strap property using one of three encodings picked by
 * LPH. Purley then runs a second loop over six sSATA ports; the first mismatch, missing answer or
 * exception makes Exec return false.
 */
using System; 
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Intel.PeTS.TDK;
using Utils;
using Utils.FIT;
using Utils.ResultsLog;
using PIPSS.PSSForms;

/// This test block asks the testator to check how is SATA / PCIe* Combo Port Strap strap configured 
/// On the platform

      
namespace  PIPSS 
{ 
    /// <summary>
    /// Test block that handles each SATA/PCIe combo port on the platform named by LPH. It gets the
    /// configured strap setting from the operator, an answer sheet or an image-driven flow, and
    /// compares it with the soft-strap value. The first mismatch or missing answer ends the step
    /// with a fail.
    /// </summary>
    [TestBlock(Name="SATAPCIeComboPortStrapConfigured",
    Description="Check how is SATA / PCIe* Combo Port Strap configured on the platform. This step should take the SATAPCIeComboPort 0-7 configurations from previous steps. ")] 
    public class TBSATAPCIeComboPortStrapConfigured : ITestBlock,ITBHandleGUI,IManualOrAutomatedTeststep
    {
        /// <summary>
        /// Answers for the current port. Element 0 is the chosen position in Choices, or -1 when
        /// nothing was chosen. Filled by the dialog or by the answer sheet, and normally replaced
        /// for each port.
        /// </summary>
        private ArrayList _formAnswers = null;
        /// <summary>
        /// Soft-strap values for SATA combo ports 0 to 9, which need to be set before Exec runs.
        /// The encoding they are compared with depends on LPH: 7/5/12/13 plus 0 or 8 for the CFL-H
        /// group, 1/7/5/12/13 for JSL port 0, and 0/1/3 for the rest. Ports 8 and 9 are only read
        /// for CML-V and TGL-H.
        /// </summary>
        public UInt32 SATAPCIeComboPort0Strap { get; set; }
        /// <summary>
        /// Port 1 strap, read for every platform because every port count is at least 2. In the
        /// CFL-H group its fifth choice is compared with 8, or with 0 for TGL-LP.
        /// </summary>
        public UInt32 SATAPCIeComboPort1Strap { get; set; }
        /// <summary>
        /// Port 2 strap; never read on TGL-LP, JSL or EHL, whose port count of 2 stops the loop
        /// before port 2.
        /// </summary>
        public UInt32 SATAPCIeComboPort2Strap { get; set; }
        /// <summary>
        /// Port 3 strap; the last port read for LP, CNL-LP and ICL-LP, whose port count is 4.
        /// </summary>
        public UInt32 SATAPCIeComboPort3Strap { get; set; }
        /// <summary>
        /// Port 4 strap, read only for CFL-H, CML, CML-V, TGL-H, Purley and any unlisted LPH.
        /// </summary>
        public UInt32 SATAPCIeComboPort4Strap { get; set; }
        /// <summary>
        /// Port 5 strap; the last port read for CML, whose port count is 6.
        /// </summary>
        public UInt32 SATAPCIeComboPort5Strap { get; set; }
        /// <summary>
        /// Port 6 strap, read for CFL-H, CML-V, TGL-H, Purley and unlisted names, but never for
        /// CML.
        /// </summary>
        public UInt32 SATAPCIeComboPort6Strap { get; set; }
        /// <summary>
        /// Port 7 strap; the last SATA port read for CFL-H, Purley and unlisted names, whose port
        /// count is 8.
        /// </summary>
        public UInt32 SATAPCIeComboPort7Strap { get; set; }
        /// <summary>
        /// Port 8 strap, checked only with the default 0/1/3 encoding because both platforms that
        /// reach it, CML-V and TGL-H, fall into that branch.
        /// </summary>
        public UInt32 SATAPCIeComboPort8Strap { get; set; }
        /// <summary>
        /// Port 9 strap, the highest port index the first loop can reach, since the largest port
        /// count is 10.
        /// </summary>
        public UInt32 SATAPCIeComboPort9Strap { get; set; }
        /// <summary>
        /// sSATA strap values, read only when LPH is Purley, and compared with 0, 1 or 3.
        /// </summary>
        public UInt32 sSATAPCIeComboPort0Strap { get; set; }
        /// <summary>
        /// sSATA port 1 strap, compared with 0, 1 or 3 for choice positions 0, 1 and 2.
        /// </summary>
        public UInt32 sSATAPCIeComboPort1Strap { get; set; }
        /// <summary>
        /// sSATA port 2 strap, checked the same way as the other sSATA ports.
        /// </summary>
        public UInt32 sSATAPCIeComboPort2Strap { get; set; }
        /// <summary>
        /// sSATA port 3 strap.
        /// </summary>
        public UInt32 sSATAPCIeComboPort3Strap { get; set; }
        /// <summary>
        /// sSATA port 4 strap.
        /// </summary>
        public UInt32 sSATAPCIeComboPort4Strap { get; set; }
        /// <summary>
        /// sSATA port 5 strap; the last port of the Purley sSATA loop.
        /// </summary>
        public UInt32 sSATAPCIeComboPort5Strap { get; set; }
        /// <summary>
        /// Platform name. It sets the port count, every Choices list and which strap encoding
        /// applies. Matched exactly and case-sensitively; null is treated as empty.
        /// </summary>
        public string LPH { get; set; }
        /// <summary>
        /// When true, answers come from the file at AnswerSheetPath and no dialog is shown.
        /// </summary>
        public bool UseAnswerSheet { get; set; }
        /// <summary>
        /// Used only when UseAnswerSheet is true. A new AnswerSheet is built from this path for
        /// every port in both loops, so the file is opened once per port rather than once per run.
        /// </summary>
        public string AnswerSheetPath { get; set; }
        /// <summary>
        /// Parsed from the automation settings at the start of each Exec; keeps its previous value
        /// when parsing fails.
        /// </summary>
        TestAnswersSource TestAnswerSource { get; set; }
        /// <summary>
        /// Passed to TestFlow only when the answer source is ImageValues; the question flow never
        /// reads it.
        /// </summary>
        public string TestFlowSheetPath { get; set; }
        /// <summary>
        /// Handed to TestFlow together with TestFlowSheetPath on the ImageValues path, and unused
        /// otherwise.
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// Working copy of UseAnswerSheet, taken once near the start of the question flow and read
        /// by both port loops to choose between the sheet and the dialog.
        /// </summary>
        bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Title shown on the answer dialog.
        /// </summary>
        string testBlockTitle = "SATA PCIe Combo Port Strap";
        /// <summary>
        /// Order matters. The position of the selected entry is what gets compared with the strap
        /// value, so each list's order has to match the check switches below.
        /// </summary>
        private List<string> Choices = new List<string>();
        /// <summary>
        /// Text of the current question. The dialog shows it, and it is logged as the action for
        /// each port.
        /// </summary>
        string questions = "How is SATA / PCIe* Combo Port 0 Strap configured on the platform?";
        /// TestBlock execute method.
        /// <param name="logger">Result Logger to log results.</param>

        public bool Exec(ref IResultLogger logger)
        {
            // Returns false on the first port whose strap does not match, on a missing answer or
            // on any exception. Otherwise it returns true after all asked ports, or the TestFlow
            // result on the image path.
            try
            {
                // Read again on every run from the automation settings. Enum.Parse is
                // case-sensitive here and also accepts a numeric string. A null or unknown value
                // throws and is caught below.
                TestAnswerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            catch
            {
                // The failure is only logged; execution continues with whatever TestAnswerSource
                // already held. On a fresh instance that is the enum's default value.
                logger.LogResult("Failed: Worng AnswersSource was given in Automation Configuration Window " + AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource"));
            }
            // ImageValues hands the whole step to TestFlow and returns its result. QuestionsToUser
            // and any other value, including an undefined numeric one, run the dialog or
            // answer-sheet flow below.
            switch (TestAnswerSource)
            {
                // The block passes itself to TestFlow together with the sheet path, the step name
                // and the image path, and Exec returns whatever TestFlow.Exec reports.
                case TestAnswersSource.ImageValues:
                    // None of the question, answer-sheet or strap checks below run on this path.
                    // The pass or fail comes from TestFlow alone.
                    return new TestFlow(this.TestFlowSheetPath, FitStepsName.StepsName.SATAPCIeComboPortStrap, this.ImagePath, this).Exec(ref logger);
                // The QuestionsToUser label and default share one section, so an unparsed value
                // kept from an earlier run and an undefined numeric value both run the question
                // flow.
                case TestAnswersSource.QuestionsToUser:
                default:
                    // Declared in the switch section so that the try block, the catch and the
                    // final return all see the same variable.
                    bool isPass = false;
                    int questionsCount = 7;
                    // LPH is compared with Equals throughout, so a null value would throw. It is
                    // replaced with an empty string, which matches no platform and takes every
                    // default branch.
                    if (LPH == null) LPH = string.Empty;
                    // Number of combo ports asked about, chosen by an exact, case-sensitive match
                    // on LPH. For example, "CML" gives 6, so ports 0 to 5 are asked. "TGL-H" and
                    // "CML-V" give 10, which reaches the port 8 and 9 cases. Purley, any unlisted
                    // name and the empty string give 8. The 7 assigned just above is always
                    // replaced here.
                    questionsCount = LPH.Equals("LP") || LPH.Equals("CNL-LP") ? 4 : LPH.Equals("CFL-H")? 8:LPH.Equals("CML")?6: LPH.Equals("ICL-LP") ? 4 : LPH.Equals("TGL-LP") || LPH.Equals("JSL") ? 2 : LPH.Equals("CML-V") ? 10 : LPH.Equals("EHL") ? 2 : LPH.Equals("TGL-H") ? 10 : 8;
                    // Copied once per run, so every port in both loops takes its answer from the
                    // same source.
                    LoadAnswerSheetEnabled = UseAnswerSheet;
                    // One try covers both port loops and the final assignment. An exception from
                    // the answer sheet, the dialog, Convert.ToInt32 or ElementAt is therefore
                    // turned into a logged failure and a false return, instead of leaving Exec.
                    try
                    {
                        // Starting list only; case 0 of the switch below always replaces it before
                        // the first question is shown. From here on Choices is shared with the
                        // dialog. An answer is interpreted only through its position in whichever
                        // list is current at that moment.
                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 9.", "Assigned based on the native mode of GPP_E0 pin." };
                        // One pass per combo port. Each pass sets the question and choices, gets
                        // an answer, logs it, then checks the matching strap property. Returning
                        // false anywhere skips the remaining ports.
                        for (int questionIndex = 0; questionIndex < questionsCount; questionIndex++)
                        {
                            // Lists are chosen per port and per platform. The entry order in each
                            // list is tied to the strap values checked further down.
                            switch (questionIndex)
                            {
                                // Port 0 is asked on every platform, because the smallest port
                                // count is 2.
                                case 0:
                                    // TGL-LP has a fifth choice, Disabled, which the port 0 check
                                    // maps to strap 0.
                                    if (LPH.Equals("TGL-LP"))
                                    {
                                        // TGL-LP uses the 7/5/12/13 encoding. Choosing 'Assigned
                                        // SATA based on the native mode of GPP_E0 pin.' gives
                                        // position 3, which passes only when
                                        // SATAPCIeComboPort0Strap is 13.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 11.", "Assigned PCIe based on the native mode of GPP_E0 pin.", "Assigned SATA based on the native mode of GPP_E0 pin.", "Disabled" };
                                    }
                                    else if (LPH.Equals("CML-V") || LPH.Equals("CFL-H") || LPH.Equals("CML"))
                                    {
                                        // CML-V, CFL-H and CML share one four-entry list for port
                                        // 0, so a position of 4 fails the step in ElementAt.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 11.", "Assigned PCIe based on the native mode of GPP_E0 pin.", "Assigned SATA based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("EHL"))
                                    {
                                        // EHL's two GPIO polarity choices sit at positions 2 and 3
                                        // and are checked against 12 and 13.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 10.", "Assigned GPIO Polarity PCIe", "Assigned GPIO Polarity SATA" };
                                    }
                                    else if (LPH.Equals("CNL-LP"))
                                    {
                                        // CNL-LP uses the default 0/1/3 encoding. Position 2, the
                                        // GPP_E0 native mode entry, passes only when the port 0
                                        // strap is 3, which is logged as 11b.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 11.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("ICL-LP"))
                                    {
                                        // ICL-LP uses the 7/5/12/13 encoding. Static SATA expects
                                        // 7, static PCIe 5, PCIe by GPP_E0 12, and SATA by GPP_E0
                                        // 13.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 11.", "Assigned to PCIe based on the native mode of GPP_E0 pin.", "Assigned to SATA based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("LP"))
                                    {
                                        // LP uses the default encoding. Choosing 'Statically
                                        // assigned to PCIe* Port 7.' gives position 1 and passes
                                        // only when the port 0 strap is 1.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 7.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley also uses the default encoding for these eight
                                        // SATA ports. Its three entries allow only positions 0 to
                                        // 2; a higher position throws in ElementAt.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 12.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("JSL"))
                                    {
                                        // JSL's list starts with a USB3 entry. That moves static
                                        // SATA, static PCIe and the two GPP_E0 modes one position
                                        // later than on other platforms.
                                        Choices = new List<string> { "Statically assigned to USB3 Port 6", "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 7.", "Assigned to PCIe based on the native mode of GPP_E0 pin.", "Assigned to SATA based on the native mode of GPP_E0 pin." };
                                    }
                                    else
                                    {
                                        // Any platform not named above gets this list, including
                                        // TGL-H and an empty LPH. With three entries, positions 3
                                        // and 4 fail the step in ElementAt.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 9.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    // This is set after Choices has been chosen, and both are in
                                    // place before the answer-sheet or dialog branch reads them
                                    // further down in the same pass.
                                    questions = "How is SATA / PCIe* Combo Port 0 Strap configured on the platform?";

                                    // On JSL these are Multi Flex combo ports, so the question
                                    // text is replaced; port 1 does the same.
                                    if (LPH.Equals("JSL"))
                                    {
                                        questions = " How is Multi Flex Combo Port 0 Strap configured on the platform?";
                                    }

                                    break;
                                // Port 1 is the last port asked on TGL-LP, JSL and EHL, whose port
                                // count of 2 ends the loop here.
                                case 1:
                                    // EHL checks port 1 with the 7/5/12/13 encoding. For example,
                                    // position 3, 'Assigned GPIO Polarity SATA', passes only when
                                    // SATAPCIeComboPort1Strap is 13.
                                    if (LPH.Equals("EHL"))
                                    {
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 11.", "Assigned GPIO Polarity PCIe", "Assigned GPIO Polarity SATA" };
                                    }
                                    else if (LPH.Equals("TGL-LP"))
                                    {
                                        // TGL-LP port 1 offers Disabled as its fifth choice. The
                                        // port 1 check maps index 4 to strap 0 for TGL-LP, as on
                                        // port 0.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 11.", "Assigned PCIe based on the native mode of GPP_E0 pin.", "Assigned SATA based on the native mode of GPP_E0 pin.", "Disabled" };
                                    }

                                    else if (LPH.Equals("ICL-LP"))                                  
                                    {
                                        // ICL-LP's port 1 list has four entries. A position of 4
                                        // therefore throws in ElementAt before the port 1
                                        // comparison with 8 can be reached.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1a.", "Statically assigned to PCIe* Port 12.", "Assigned to PCIe based on the native mode of GPP_E1 pin.", "Assigned to SATA based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("CFL-H")||LPH.Equals("CML"))
                                    {
                                        // For CFL-H and CML the fifth choice on port 1 is GbE,
                                        // which the check below expects as strap 8.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1a.", "Statically assigned to PCIe* Port 12.", "Assigned to PCIe based on the native mode of GPP_E1 pin.", "Assigned to SATA based on the native mode of GPP_E1 pin.", "Assigned as GbE through GbE PCIe Port Select." };
                                    }

                                    else if (LPH.Equals("CML-V"))
                                    {
                                        // CML-V takes the default 0/1/3 encoding. Static SATA
                                        // expects 0, static PCIe 1, and both GPP_E1 modes 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe 12.", "Assigned PCIe based on the native mode of GPP_E1 pin.", "Assigned SATA based on the native mode of GPP_E1 pin." };
                                    }

                                    else if (LPH.Equals("CNL-LP"))
                                    {
                                        // CNL-LP port 1 takes the default encoding. Position 0
                                        // passes at 0, position 1 at 1 and position 2 at 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1a.", "Statically assigned to PCIe* Port 12.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("LP"))
                                    {
                                        // LP port 1 list; a chosen position of 1 here is compared
                                        // with strap 1 in the default branch.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 8.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 1 list; its three positions map to straps 0,
                                        // 1 and 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 13.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("JSL"))
                                    {
                                        // Unlike JSL port 0, this list has no USB3 entry. The JSL
                                        // check for port 1 therefore maps positions 0 to 3
                                        // straight to 7, 5, 12 and 13.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 8.", "Assigned to PCIe based on the native mode of GPP_E1 pin.", "Assigned to SATA based on the native mode of GPP_E1 pin." };
                                    }
                                    else
                                    {
                                        // This list reaches TGL-H, unlisted names and an empty
                                        // LPH. TGL-LP and EHL have branches of their own above,
                                        // and CFL-H, CML, CML-V, ICL-LP, CNL-LP, LP, Purley and
                                        // JSL do too.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 10.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    // The SATA/PCIe wording is set first and then overwritten for
                                    // JSL, so the default text is right for every other platform.
                                    questions = "How is SATA / PCIe* Combo Port 1 Strap configured on the platform?";

                                    if (LPH.Equals("JSL"))
                                    {
                                        questions = "How is Multi Flex Combo Port 1 Strap configured on the platform? ";
                                    }

                                    break;
                                // Reached only by platforms with a port count of at least 3: LP,
                                // CNL-LP, CFL-H, CML, ICL-LP, CML-V, TGL-H, Purley and unlisted
                                // names.
                                case 2:
                                    // ICL-LP port 2 uses the 7/5/12/13 encoding. Position 2, PCIe
                                    // by GPP_E0, passes only when SATAPCIeComboPort2Strap is 12.
                                    if (LPH.Equals("ICL-LP"))
                                    {
                                        Choices = new List<string> { "Statically assigned to SATA Port 1b.", "Statically assigned to PCIe* Port 13.", "Assigned to PCIe based on the native mode of GPP_E0 pin.", "Assigned to SATA based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("CFL-H")||LPH.Equals("CML"))
                                    {
                                        // CFL-H and CML port 2 also offers the GbE choice, which
                                        // the port 2 check expects as strap 8.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0b.", "Statically assigned to PCIe* Port 13.", "Assigned to PCIe based on the native mode of GPP_E0 pin.", "Assigned to SATA based on the native mode of GPP_E0 pin.", "Assigned as GbE through GbE PCIe Port Select." };
                                    }

                                    else if (LPH.Equals("CML-V"))
                                    {
                                        // CML-V uses the default encoding. Positions 2 and 3, PCIe
                                        // or SATA by GPP_E0, are both compared with 3, so either
                                        // answer passes when the strap is 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 13.", "Assigned PCIe based on the native mode of GPP_E0 pin.", "Assigned SATA based on the native mode of GPP_E0 pin." };
                                    }

                                    else if (LPH.Equals("CNL-LP"))
                                    {
                                        // CNL-LP port 2 has three entries and uses the default
                                        // encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1b.", "Statically assigned to PCIe* Port 15.", "Assigned based on the native mode of GPP_E2 pin." };
                                    }
                                    else if (LPH.Equals("LP"))
                                    {
                                        // LP port 2 list, checked with the default encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 11.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }

                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 2 list, checked with the default encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 14.", "Assigned based on the native mode of GPP_E2 pin." };
                                    }

                                    else
                                    {
                                        // Used by TGL-H and unlisted names; its three entries make
                                        // positions 3 and 4 throw in ElementAt.
                                        Choices = new List<string> { "Statically assigned to SATA Port 0.", "Statically assigned to PCIe* Port 13.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 2 Strap configured on the platform?";
                                    break;
                                // Port 3 is the last port for LP, CNL-LP and ICL-LP, whose port
                                // count is 4.
                                case 3:
                                    // ICL-LP's final port list. Its four entries map to 7, 5, 12
                                    // and 13 in the CFL-H group check.
                                    if (LPH.Equals("ICL-LP"))
                                    {
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 14.", "Assigned to PCIe based on the native mode of GPP_E1 pin.", "Assigned to SATA based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("CFL-H") || LPH.Equals("CML-V") || LPH.Equals("CML"))
                                    {
                                        // The same list is read under two encodings. On CFL-H or
                                        // CML, position 2 needs strap 12, while on CML-V, which
                                        // falls into the default branch, the same position needs
                                        // strap 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1b.", "Statically assigned to PCIe* Port 14.", "Assigned to PCIe based on the native mode of GPP_E1 pin.", "Assigned to SATA based on the native mode of GPP_E1 pin." };
                                    }
                                    else if (LPH.Equals("CNL-LP"))
                                    {
                                        // CNL-LP's last port list, checked with the default
                                        // encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 16.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    else if (LPH.Equals("LP"))
                                    {
                                        // LP's last port list, checked with the default encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 12.", "Assigned based on the native mode of GPP_E2 pin." };
                                    }

                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 3 list, checked with the default encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 3.", "Statically assigned to PCIe* Port 15.", "Assigned based on the native mode of GPP_F0 pin." };
                                    }

                                    else
                                    {
                                        // Used for port 3 by TGL-H and unlisted names.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 14.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 3 Strap configured on the platform?";
                                    break;
                                // Reached by CFL-H, CML, CML-V, TGL-H, Purley and unlisted names.
                                case 4:
                                    // On ports 4 to 7 every platform offers at most four choices,
                                    // so the checks for those ports only handle positions 0 to 3.
                                    if (LPH.Equals("CFL-H") || LPH.Equals("CML-V") || LPH.Equals("CML"))
                                    {
                                        // Shared by CFL-H, CML and CML-V. CFL-H and CML read it
                                        // with 7/5/12/13 and CML-V with 0/1/3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 15.", "Assigned to PCIe based on the native mode of GPP_E2 pin.", "Assigned to SATA based on the native mode of GPP_E2 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 4 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 4.", "Statically assigned to PCIe* Port 16.", "Assigned based on the native mode of GPP_F1 pin." };
                                    }

                                    else
                                    {
                                        // Used for port 4 by TGL-H and unlisted names.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 15.", "Assigned based on the native mode of GPP_E2 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 4 Strap configured on the platform?";
                                    break;

                                // Port 5 is the last port for CML, whose port count is 6.
                                case 5:
                                    if (LPH.Equals("CFL-H") || LPH.Equals("CML-V") || LPH.Equals("CML"))
                                    {
                                        // Shared port 5 list for CFL-H, CML and CML-V. For
                                        // example, position 1 on CML passes only at strap 5, while
                                        // on CML-V it passes only at 1.
                                        Choices = new List<string> { "Statically assigned to SATA Port 3.", "Statically assigned to PCIe* Port 16.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 5 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 5.", "Statically assigned to PCIe* Port 17.", "Assigned based on the native mode of GPP_F2 pin." };
                                    }
                                    else
                                    {
                                        // Used for port 5 by TGL-H and unlisted names.
                                        Choices = new List<string> { "Statically assigned to SATA Port 3.", "Statically assigned to PCIe* Port 16.", "Assigned based on the native mode of GPP_E0 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 5 Strap configured on the platform?";
                                    break;
                                // CML never reaches this port. The remaining callers are CFL-H,
                                // CML-V, TGL-H, Purley and unlisted names.
                                case 6:
                                    if (LPH.Equals("CML-V"))
                                    {
                                        // CML-V port 6 list, checked with the default encoding.
                                        Choices = new List<string> { "Statically assigned to SATA Port 4.", "Statically assigned to PCIe* Port 17.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    else if (LPH.Equals("CFL-H"))
                                    {
                                        // CFL-H port 6 list, checked with the 7/5/12/13 encoding,
                                        // so position 3 needs strap 13.
                                        Choices = new List<string> { "Statically assigned to SATA Port 4.", "Statically assigned to PCIe* Port 17.", "Assigned to PCIe based on the native mode of GPP_E2 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 6 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 6.", "Statically assigned to PCIe* Port 18.", "Assigned based on the native mode of GPP_F3 pin." };
                                    }
                                    else
                                    {
                                        // Used for port 6 by TGL-H and unlisted names.
                                        Choices = new List<string> { "Statically assigned to SATA Port 4.", "Statically assigned to PCIe* Port 17.", "Assigned based on the native mode of GPP_E1 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 6 Strap configured on the platform?";
                                    break;
                                // Port 7 is the last SATA port for CFL-H, Purley and unlisted
                                // names, whose port count is 8.
                                case 7:
                                    if (LPH.Equals("CML-V"))
                                    {
                                        // CML-V port 7 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 5.", "Statically assigned to PCIe* Port 18.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    else if (LPH.Equals("CFL-H"))
                                    {
                                        // CFL-H's final port list, read by the port 7 check of the
                                        // CFL-H group.
                                        Choices = new List<string> { "Statically assigned to SATA Port 5.", "Statically assigned to PCIe* Port 18.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    else if (LPH.Equals("Purley"))
                                    {
                                        // Purley port 7 list; after this port the Purley sSATA
                                        // loop starts.
                                        Choices = new List<string> { "Statically assigned to SATA Port 7.", "Statically assigned to PCIe* Port 19.", "Assigned based on the native mode of GPP_F4 pin." };
                                    }

                                    else
                                    {
                                        // Used for port 7 by TGL-H and unlisted names. TGL-H keeps
                                        // this list for ports 8 and 9 as well.
                                        Choices = new List<string> { "Statically assigned to SATA Port 5.", "Statically assigned to PCIe* Port 18.", "Assigned based on the native mode of GPP_E2 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 7 Strap configured on the platform?";
                                    break;
                                // For ports 8 and 9 only CML-V gets a new list. Any other platform
                                // reaching these ports keeps the list set for port 7, while the
                                // question text still changes. TGL-H is the only other count that
                                // goes this far.
                                case 8:
                                    // Only CML-V replaces the list here. On TGL-H the port 7 list
                                    // stays, so position 1 on port 8 still logs 'Statically
                                    // assigned to PCIe* Port 18.'
                                    if (LPH.Equals("CML-V"))
                                    {
                                        Choices = new List<string> { "Statically assigned to SATA Port 6.", "Statically assigned to PCIe* Port 19.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin."};
                                    }
                                    // The question text changes for every platform, even when
                                    // Choices is left from port 7.
                                    questions = "How is SATA / PCIe* Combo Port 8 Strap configured on the platform?";
                                    // Ends the port 8 setup; the answer is fetched next.
                                    break;
                                // Port 9 is the last port for CML-V and TGL-H, whose port count is
                                // 10.
                                case 9:
                                    // As with port 8, only CML-V gets a fresh list.
                                    if (LPH.Equals("CML-V"))
                                    {
                                        Choices = new List<string> { "Statically assigned to SATA Port 7.", "Statically assigned to PCIe* Port 20.", "Assigned to PCIe based on the native mode of GPP_E3 pin.", "Assigned to SATA based on the native mode of GPP_E3 pin." };
                                    }
                                    questions = "How is SATA / PCIe* Combo Port 9 Strap configured on the platform?";
                                    // Ends the question setup for this pass.
                                    break;
                            }
                            /// read from answer sheet
                            if (LoadAnswerSheetEnabled)
                            {
                                // Constructed again for every port; the step name chosen by
                                // questionIndex selects which answers come back from the sheet.
                                var answerSheet = new AnswerSheet(this.AnswerSheetPath);

                                // Every index the loop can produce, 0 to 9, has a case, so
                                // _formAnswers is replaced for each port on the answer-sheet path.
                                switch (questionIndex)
                                {
                                    case 0:
                                        // Element 0 of the answers read from the sheet is taken as
                                        // a position in the current Choices, so answers stored in
                                        // the sheet follow the list order set above for this
                                        // platform and port.
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort0);
                                        break;
                                    case 1:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort1);
                                        break;
                                    case 2:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort2);
                                        break;
                                    case 3:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort3);
                                        break;
                                    case 4:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort4);
                                        break;
                                    case 5:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort5);
                                        break;
                                    case 6:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort6);
                                        break;
                                    case 7:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort7);
                                        break;
                                    case 8:
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort8);
                                        break;
                                    case 9:
                                        // The step name for port 9 is reached only by CML-V and
                                        // TGL-H.
                                        this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.SATAPCIeComboPort9);
                                        break;                                  
                                }
                            }
                            else
                            {
                                // CreateAndDisplayGUI acts only on a GUIEventArgs whose Index is
                                // 1. _formAnswers is read straight after this call, so the
                                // dialog's answers have to be in place by the time it returns.
                                // questions and Choices must already hold the current port's text,
                                // because the dialog is built from them.
                                UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                            }

                            // Element 0 of _formAnswers holds the chosen position in Choices, with
                            // -1 meaning no choice was made. A null list, an empty list or a
                            // non-numeric element throws here. The catch below turns that into a
                            // failed step. A null element converts to 0 and so reads as the first
                            // choice.
                            int index = Convert.ToInt32(this._formAnswers[0]);
                            // The question is logged as the action, and the chosen text becomes
                            // its result, before the strap check adds its own action.
                            logger.LogAction(questions);
                            // Positions 0 to 4 are logged with their choice text. A position past
                            // the end of Choices makes ElementAt throw, which fails the step
                            // through the catch below. A position above 4 logs nothing and goes on
                            // to the strap check.
                            if (index != -1)
                            {
                                // Cases stop at 4 because the longest Choices list has five
                                // entries.
                                switch (index)
                                {
                                    case 0:
                                        // For example, an answer of 2 on CNL-LP port 0 logs
                                        // 'Assigned based on the native mode of GPP_E0 pin.' as
                                        // the result of the question action.
                                        logger.LogResult(Choices.ElementAt(0));
                                        break;
                                    case 1:
                                        logger.LogResult(Choices.ElementAt(1));
                                        break;
                                    case 2:
                                        logger.LogResult(Choices.ElementAt(2));
                                        break;
                                    case 3:
                                        logger.LogResult(Choices.ElementAt(3));
                                        break;
                                    case 4:
                                        // ElementAt(4) on a list of three or four entries throws
                                        // ArgumentOutOfRangeException, which the catch turns into
                                        // a failed step.
                                        logger.LogResult(Choices.ElementAt(4));
                                        break;
                                }
                            }
                            else
                            {
                                // -1 stops the whole step at once; ports after this one are not
                                // asked.
                                logger.LogResult("USER DID NOT ENTER INPUT");
                                // The remaining SATA ports, the Purley sSATA loop and the final
                                // isPass assignment are all skipped.
                                return false;
                            }

                            // Platforms in this group use their own strap encoding. The answer's
                            // position in Choices maps to 7, 5, 12 or 13 for choices 0 to 3:
                            // static SATA, static PCIe, PCIe by pin mode and SATA by pin mode. A
                            // fifth choice maps to 0 or 8, depending on port and platform.
                            // Reordering or inserting an entry in any Choices list above for these
                            // platforms changes which strap value an answer is compared with. LPH
                            // is matched exactly and case-sensitively, so a name spelled any other
                            // way lands in the final else branch and its 0/1/3 encoding.
                            if (LPH.Equals("CFL-H") || LPH.Equals("CML") || LPH.Equals("ICL-LP") || LPH.Equals("TGL-LP")||LPH.Equals("EHL"))
                            {
                                // In this group only CFL-H reaches ports 6 and 7, CML stops at 5,
                                // ICL-LP at 3, and TGL-LP and EHL at 1.
                                switch (questionIndex)
                                {
                                    case 0:
                                        // The action is logged before the comparison so that the
                                        // Pass or Fail line below becomes its result.
                                        logger.LogAction("Check SATA / PCIe Combo Port 0 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // For example, on CFL-H choosing 'Statically
                                                // assigned to SATA Port 0.' gives index 0, which
                                                // passes only when SATAPCIeComboPort0Strap is 7.
                                                if (SATAPCIeComboPort0Strap == 7)
                                                {
                                                    // Convert.ToString(value, 2) passes the strap as
                                                    // binary digits; 12 becomes "1100". isPass is set
                                                    // here but the loop goes on, so the assignment after
                                                    // both loops decides the successful return value.
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    // Returning here skips every later port and the
                                                    // Purley loop, and does not go through the catch.
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Index 1, static PCIe, expects 5; on EHL that is
                                                // 'Statically assigned to PCIe* Port 10.'
                                                if (SATAPCIeComboPort0Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Index 2, PCIe by pin mode or, on EHL, GPIO
                                                // polarity PCIe, expects 12.
                                                if (SATAPCIeComboPort0Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Index 3, SATA by pin mode or, on EHL, GPIO
                                                // polarity SATA, expects 13.
                                                if (SATAPCIeComboPort0Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 4:
                                                // Index 4 on port 0 is only checked for TGL-LP,
                                                // whose fifth choice is Disabled and expects strap
                                                // 0. Other platforms in this group go on without a
                                                // comparison.
                                                if (LPH == "TGL-LP")
                                                {
                                                    if (SATAPCIeComboPort0Strap == 0)
                                                    {
                                                        logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                        isPass = true;
                                                    }
                                                    else
                                                    {
                                                        logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                        return false;
                                                    }
                                                }
                                                break;
                                        }
                                        break;
                                    // Port 1 in this group is asked for CFL-H, CML, ICL-LP, TGL-LP
                                    // and EHL.
                                    case 1:
                                        logger.LogAction("Check SATA / PCIe Combo Port 1 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // For example, on ICL-LP choosing 'Statically
                                                // assigned to SATA Port 1a.' passes only when
                                                // SATAPCIeComboPort1Strap is 7.
                                                if (SATAPCIeComboPort1Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe on port 1 expects 5, such as PCIe*
                                                // Port 12 on ICL-LP, CFL-H and CML.
                                                if (SATAPCIeComboPort1Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by the GPP_E1 pin mode expects 12 on port 1.
                                                if (SATAPCIeComboPort1Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by the GPP_E1 pin mode expects 13 on port 1.
                                                if (SATAPCIeComboPort1Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 4:
                                                // The fifth choice on port 1 expects 0 for TGL-LP
                                                // (Disabled) and 8 for the other platforms in this
                                                // group.
                                                if (SATAPCIeComboPort1Strap == (LPH == "TGL-LP" ? 0 : 8))
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // Port 2 in this group is reached only by CFL-H, CML and
                                    // ICL-LP, since TGL-LP and EHL stop after port 1.
                                    case 2:
                                        logger.LogAction("Check SATA / PCIe Combo Port 2 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // For example, CFL-H 'Statically assigned to SATA
                                                // Port 0b.' at position 0 needs strap 7.
                                                if (SATAPCIeComboPort2Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 13 at position 1 needs strap 5.
                                                if (SATAPCIeComboPort2Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E0 at position 2 needs strap 12.
                                                if (SATAPCIeComboPort2Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E0 at position 3 needs strap 13.
                                                if (SATAPCIeComboPort2Strap == 13)
                                                   {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 4:
                                                // On port 2 the fifth choice expects 0 for TGL-LP
                                                // and 8 otherwise, which is the GbE choice on CFL-H
                                                // and CML.
                                                if(LPH == "TGL-LP")
                                                { 
                                                    if (SATAPCIeComboPort2Strap == 0)
                                                    {
                                                        logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                        isPass = true;
                                                    }
                                                    else
                                                    {
                                                        logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                        return false;
                                                    }
                                                }
                                                else if (SATAPCIeComboPort2Strap == 8)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // The port 3 lists in this group have four entries, so there
                                    // is no index 4 case; a fifth position throws earlier in
                                    // ElementAt.
                                    case 3:
                                        logger.LogAction("Check SATA / PCIe Combo Port 3 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // For example, on ICL-LP choosing 'Statically
                                                // assigned to SATA Port 2.' passes only when
                                                // SATAPCIeComboPort3Strap is 7.
                                                if (SATAPCIeComboPort3Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 14 expects 5.
                                                if (SATAPCIeComboPort3Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E1 expects 12.
                                                if (SATAPCIeComboPort3Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E1 expects 13.
                                                if (SATAPCIeComboPort3Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // Port 4 in this group is asked only for CFL-H and CML.
                                    case 4:
                                        logger.LogAction("Check SATA / PCIe Combo Port 4 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // Static SATA Port 2 at position 0 expects 7.
                                                if (SATAPCIeComboPort4Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 15 at position 1 expects 5.
                                                if (SATAPCIeComboPort4Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E2 at position 2 expects 12.
                                                if (SATAPCIeComboPort4Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E2 at position 3 expects 13.
                                                if (SATAPCIeComboPort4Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // Port 5 is still asked for CFL-H and is CML's last port.
                                    case 5:
                                        logger.LogAction("Check SATA / PCIe Combo Port 5 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // Static SATA Port 3 at position 0 expects 7.
                                                if (SATAPCIeComboPort5Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 16 at position 1 expects 5.
                                                if (SATAPCIeComboPort5Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E3 at position 2 expects 12.
                                                if (SATAPCIeComboPort5Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E3 at position 3 expects 13.
                                                if (SATAPCIeComboPort5Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // Within this group only CFL-H reaches port 6.
                                    case 6:
                                        logger.LogAction("Check SATA / PCIe Combo Port 6 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // On CFL-H, static SATA Port 4 at position 0 expects
                                                // 7.
                                                if (SATAPCIeComboPort6Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 17 at position 1 expects 5.
                                                if (SATAPCIeComboPort6Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2, PCIe by GPP_E2 on CFL-H, expects 12.
                                                if (SATAPCIeComboPort6Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3, SATA by GPP_E3 on CFL-H, expects 13.
                                                if (SATAPCIeComboPort6Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // CFL-H's last port in this group.
                                    case 7:
                                        logger.LogAction("Check SATA / PCIe Combo Port 7 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // Static SATA Port 5 at position 0 expects 7.
                                                if (SATAPCIeComboPort7Strap == 7)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 18 at position 1 expects 5.
                                                if (SATAPCIeComboPort7Strap == 5)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E3 at position 2 expects 12.
                                                if (SATAPCIeComboPort7Strap == 12)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E3 at position 3 expects 13. After
                                                // this port the loop ends for CFL-H and the final
                                                // isPass assignment is reached.
                                                if (SATAPCIeComboPort7Strap == 13)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                }
                            }
                            else if (LPH.Equals("JSL"))
                            {
                                // JSL's port count of 2 means only ports 0 and 1 are checked in
                                // this branch.
                                switch (questionIndex)
                                {
                                    case 0:
                                        // The action text uses the Multi Flex wording to match the
                                        // JSL question text.
                                        logger.LogAction("Check Multi Flex Combo Port 0 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // Choice 0 on JSL port 0 is the USB3 entry and
                                                // expects 1.
                                                if (SATAPCIeComboPort0Strap == 1)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 0 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 on JSL port 0 is 'Statically assigned
                                                // to SATA Port 0.' and expects 7, the value other
                                                // platforms in the 7/5/12/13 group give to position
                                                // 0.
                                                if (SATAPCIeComboPort0Strap == 7)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 0 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 is static PCIe* Port 7 and expects 5.
                                                if (SATAPCIeComboPort0Strap == 5)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 is PCIe by GPP_E0 and expects 12.
                                                if (SATAPCIeComboPort0Strap == 12)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 4:
                                                // Position 4 is SATA by GPP_E0 and expects 13; on
                                                // JSL port 0 a fifth choice exists, so ElementAt(4)
                                                // did not throw earlier.
                                                if (SATAPCIeComboPort0Strap == 13)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 0 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // JSL port 1 has no USB3 entry, so the mapping is not shifted:
                                    // positions 0 to 3 expect 7, 5, 12 and 13.
                                    case 1:
                                        logger.LogAction("Check Multi Flex Combo Port 1 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // For example, choosing 'Statically assigned to SATA
                                                // Port 1.' passes only when SATAPCIeComboPort1Strap
                                                // is 7.
                                                if (SATAPCIeComboPort1Strap == 7)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 1 Strap value is 0x{0:X}", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 8 expects 5.
                                                if (SATAPCIeComboPort1Strap == 5)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // PCIe by GPP_E1 expects 12.
                                                if (SATAPCIeComboPort1Strap == 12)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // SATA by GPP_E1 expects 13. A position of 4 cannot
                                                // reach this switch because the four-entry list
                                                // throws in ElementAt first.
                                                if (SATAPCIeComboPort1Strap == 13)
                                                {
                                                    logger.LogResult("Pass, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, Multi Flex Combo Port 1 Strap value is 0x{0:X}.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;

                                }
                            }
                            else
                            {
                                // Every platform not named in the two branches above ends up here.
                                // That includes LP, CNL-LP, CML-V, TGL-H, Purley and an empty LPH.
                                // Choice 0 expects strap 0, choice 1 expects 1, and choices 2 and
                                // 3 both expect 3. A fifth choice (index 4) has no case here, so
                                // it is logged but not compared with any strap.
                                switch (questionIndex)
                                {
                                    case 0:
                                        // The action is opened here and closed by the Pass or Fail
                                        // result logged below.
                                        logger.LogAction("Check SATA / PCIe Combo Port 0 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // In the default encoding, choice 0 (static SATA)
                                                // expects 0.
                                                if (SATAPCIeComboPort0Strap == 0)
                                                {
                                                    // The "{0}b" format together with
                                                    // Convert.ToString(value, 2) logs the strap in
                                                    // binary; a strap of 3 appears as 11b.
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // For example, on LP choosing 'Statically assigned
                                                // to PCIe* Port 7.' gives index 1 and passes only
                                                // when the port 0 strap is 1, logged as 1b.
                                                if (SATAPCIeComboPort0Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Choice 2 and choice 3 are both compared with 3 in
                                                // this encoding.
                                                if (SATAPCIeComboPort0Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Index 3 gets here only with a four-entry list,
                                                // such as CML-V's port 0 list; a three-entry list
                                                // has already thrown in ElementAt.
                                                if (SATAPCIeComboPort0Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 1:
                                        // Port 1 of the default encoding, used by LP, CNL-LP,
                                        // CML-V, TGL-H, Purley and unlisted names.
                                        logger.LogAction("Check SATA / PCIe Combo Port 1 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Static SATA at position 0 expects 0.
                                                if (SATAPCIeComboPort1Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe at position 1 expects 1.
                                                if (SATAPCIeComboPort1Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // A GPP_E1 pin-mode answer at position 2 expects 3.
                                                if (SATAPCIeComboPort1Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 exists only on CML-V's port 1 list and
                                                // also expects 3.
                                                if (SATAPCIeComboPort1Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 2:
                                        // Port 2 of the default encoding.
                                        logger.LogAction("Check SATA / PCIe Combo Port 2 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0; on CNL-LP that is
                                                // 'Statically assigned to SATA Port 1b.'
                                                if (SATAPCIeComboPort2Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort2Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3, logged as 11b.
                                                if (SATAPCIeComboPort2Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3, for example SATA by GPP_E0 on CML-V,
                                                // also expects 3.
                                                if (SATAPCIeComboPort2Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 3:
                                        // Port 3 of the default encoding; the last port for LP and
                                        // CNL-LP.
                                        logger.LogAction("Check SATA / PCIe Combo Port 3 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort3Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort3Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort3Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only from CML-V's
                                                // four-entry list.
                                                if (SATAPCIeComboPort3Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 4:
                                        // Port 4 of the default encoding, asked for CML-V, TGL-H,
                                        // Purley and unlisted names.
                                        logger.LogAction("Check SATA / PCIe Combo Port 4 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort4Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort4Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort4Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only on CML-V.
                                                if (SATAPCIeComboPort4Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 5:
                                        // Port 5 of the default encoding.
                                        logger.LogAction("Check SATA / PCIe Combo Port 5 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort5Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort5Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort5Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only on CML-V.
                                                if (SATAPCIeComboPort5Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 6:
                                        // Port 6 of the default encoding.
                                        logger.LogAction("Check SATA / PCIe Combo Port 6 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort6Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort6Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort6Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only on CML-V.
                                                if (SATAPCIeComboPort6Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 6 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort6Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 7:
                                        // Port 7 of the default encoding; the last SATA port for
                                        // Purley and unlisted names.
                                        logger.LogAction("Check SATA / PCIe Combo Port 7 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort7Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort7Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort7Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only on CML-V.
                                                if (SATAPCIeComboPort7Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 7 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort7Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    // Ports 8 and 9 are reached only when questionsCount is 10,
                                    // that is for CML-V and TGL-H.
                                    case 8:
                                        logger.LogAction("Check SATA / PCIe Combo Port 8 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // On TGL-H the answer is a position in the port 7
                                                // list still held in Choices, so position 0 there is
                                                // 'Statically assigned to SATA Port 5.' and needs
                                                // strap 0.
                                                if (SATAPCIeComboPort8Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort8Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort8Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3; on TGL-H the three-entry
                                                // list has already thrown in ElementAt before this.
                                                if (SATAPCIeComboPort8Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 8 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort8Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 9:
                                        // The last port the first loop can reach, used by CML-V
                                        // and TGL-H.
                                        logger.LogAction("Check SATA / PCIe Combo Port 9 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (SATAPCIeComboPort9Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (SATAPCIeComboPort9Strap == 1)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (SATAPCIeComboPort9Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 3:
                                                // Position 3 expects 3, reachable only on CML-V.
                                                if (SATAPCIeComboPort9Strap == 3)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, SATA / PCIe Combo Port 9 Strap value is {0}b.", Convert.ToString(SATAPCIeComboPort9Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                }
                            }
                            
                        }

                        // Purley has a second set of six sSATA combo ports. They are asked after
                        // the eight SATA ports of the loop above and checked against the sSATA
                        // strap properties. The default 0/1/3 encoding applies, with three choices
                        // per port.
                        if (LPH == "Purley")
                        {
                            // Each case sets both Choices and questions, so nothing from the first
                            // loop carries into this one.
                            for (int questionIndex = 0; questionIndex < 6; questionIndex++)
                            {
                                // Every index from 0 to 5 has a case, so each sSATA port gets its
                                // own list and question.
                                switch (questionIndex)
                                {
                                    case 0:
                                        // Three entries, so the sSATA port 0 answer can only be
                                        // position 0, 1 or 2 without throwing in ElementAt.
                                        Choices = new List<string> { "Statically assigned to sSATA Port 0.", "Statically assigned to PCIe* Port 6.", "Assigned based on the native mode of GPIO pin GPP_G23." };
                                        questions = "How is sSATA/PCIe* Combo Port 0 Strap configured on the platform?";
                                        break;
                                    case 1:
                                        // sSATA port 1 list; position 2 is the GPP_H19 pin mode
                                        // and expects strap 3.
                                        Choices = new List<string> { "Statically assigned to SATA Port 1.", "Statically assigned to PCIe* Port 7.", "Assigned based on the native mode of GPIO pin GPP_H19." };
                                        questions = "How is sSATA/PCIe* Combo Port 1 Strap configured on the platform?";
                                        break;
                                    case 2:
                                        // sSATA port 2 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 2.", "Statically assigned to PCIe* Port 8.", "Assigned based on the native mode of GPIO pin GPP_H20." };
                                        questions = "How is sSATA/PCIe* Combo Port 2 Strap configured on the platform?";
                                        break;
                                    case 3:
                                        // sSATA port 3 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 3.", "Statically assigned to PCIe* Port 9.", "Assigned based on the native mode of GPIO pin GPP_H21." };
                                        questions = "How is sSATA/PCIe* Combo Port 3 Strap configured on the platform?";
                                        break;
                                    case 4:
                                        // sSATA port 4 list.
                                        Choices = new List<string> { "Statically assigned to SATA Port 4.", "Statically assigned to PCIe* Port 10.", "Assigned based on the native mode of GPIO pin GPP_H22." };
                                        questions = "How is sSATA/PCIe* Combo Port 4 Strap configured on the platform?";
                                        break;
                                    case 5:
                                        // sSATA port 5 list; the last sSATA port asked.
                                        Choices = new List<string> { "Statically assigned to SATA Port 5.", "Statically assigned to PCIe* Port 7.", "Assigned based on the native mode of GPIO pin GPP_H23." };
                                        questions = "How is sSATA/PCIe* Combo Port 5 Strap configured on the platform?";
                                        break;
                                }

                                //read from answer sheet
                                if (LoadAnswerSheetEnabled)
                                {
                                    // Constructed again from AnswerSheetPath for every sSATA port.
                                    // The step name picked below decides which port's answers are
                                    // read.
                                    var answerSheet = new AnswerSheet(this.AnswerSheetPath);

                                    // Each of the six indices has a case, so _formAnswers is
                                    // replaced for every sSATA port on the answer-sheet path.
                                    switch (questionIndex)
                                    {
                                        case 0:
                                            // Each sSATA port reads its own step name from the
                                            // sheet, separate from the SATA port names above.
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort0);
                                            break;
                                        case 1:
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort1);
                                            break;
                                        case 2:
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort2);
                                            break;
                                        case 3:
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort3);
                                            break;
                                        case 4:
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort4);
                                            break;
                                        case 5:
                                            this._formAnswers = answerSheet.LoadAnswersFromFile(AnswerSheet.SKLStepNames.sSATAPCIeComboPort5);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Same dialog request as in the first loop; the form is built
                                    // from the sSATA question and Choices set just above.
                                    UserDialogManager.Me.DisplayGUIFromTB(this, new GUIEventArgs(1));
                                }

                                // Same reading rule as in the first loop: element 0 is the
                                // position in Choices, and -1 means no input. Any conversion error
                                // fails the step through the catch.
                                int index = Convert.ToInt32(this._formAnswers[0]);
                                // Logged before the answer is checked for -1, so a missing answer
                                // still records which question went unanswered.
                                logger.LogAction(questions);
                                // -1 again ends the step at once, skipping the remaining sSATA
                                // ports.
                                if (index != -1)
                                {
                                    // Purley's sSATA lists have three entries, so only positions 0
                                    // to 2 have text to log. Higher positions throw in ElementAt
                                    // and fail the step.
                                    switch (index)
                                    {
                                        case 0:
                                            // For example, an answer of 0 on sSATA port 0 logs
                                            // 'Statically assigned to sSATA Port 0.'
                                            logger.LogResult(Choices.ElementAt(0));
                                            break;
                                        case 1:
                                            logger.LogResult(Choices.ElementAt(1));
                                            break;
                                        case 2:
                                            // Position 2 logs the GPIO pin entry for this sSATA
                                            // port.
                                            logger.LogResult(Choices.ElementAt(2));
                                            break;
                                    }
                                }
                                else
                                {
                                    logger.LogResult("USER DID NOT ENTER INPUT");
                                    return false;
                                }

                                // For sSATA ports, choice 0 expects strap 0, choice 1 expects 1
                                // and choice 2 expects 3. A mismatch returns false and leaves the
                                // remaining sSATA ports unasked.
                                switch (questionIndex)
                                {
                                    case 0:
                                        logger.LogAction("Check sSATA / PCIe Combo Port 0 Strap, Check soft straps");
                                        switch (index)
                                        {
                                            case 0:
                                                // Choice 0 passes only when sSATAPCIeComboPort0Strap
                                                // is 0, logged as 0b.
                                                if (sSATAPCIeComboPort0Strap == 0)
                                                {
                                                    logger.LogResult("Pass, SATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Choice 1 passes only when the strap is 1.
                                                if (sSATAPCIeComboPort0Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Choice 2 passes only when the strap is 3, logged
                                                // as 11b.
                                                if (sSATAPCIeComboPort0Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 0 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort0Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 1:
                                        // sSATA port 1 check, with the same 0, 1 and 3 mapping.
                                        logger.LogAction("Check sSATA / PCIe Combo Port 1 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Static SATA at position 0 expects 0.
                                                if (sSATAPCIeComboPort1Strap == 0)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Static PCIe* Port 7 at position 1 expects 1.
                                                if (sSATAPCIeComboPort1Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // GPP_H19 pin mode at position 2 expects 3.
                                                if (sSATAPCIeComboPort1Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 1 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort1Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 2:
                                        // sSATA port 2 check.
                                        logger.LogAction("Check sSATA / PCIe Combo Port 2 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (sSATAPCIeComboPort2Strap == 0)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (sSATAPCIeComboPort2Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (sSATAPCIeComboPort2Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 2 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort2Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 3:
                                        // sSATA port 3 check.
                                        logger.LogAction("Check sSATA / PCIe Combo Port 3 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (sSATAPCIeComboPort3Strap == 0)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (sSATAPCIeComboPort3Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (sSATAPCIeComboPort3Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 3 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort3Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 4:
                                        // sSATA port 4 check.
                                        logger.LogAction("Check sSATA / PCIe Combo Port 4 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (sSATAPCIeComboPort4Strap == 0)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (sSATAPCIeComboPort4Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2 expects 3.
                                                if (sSATAPCIeComboPort4Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 4 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort4Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                    case 5:
                                        // sSATA port 5 check; after it the loop ends and the final
                                        // isPass assignment runs.
                                        logger.LogAction("Check sSATA / PCIe Combo Port 5 Strap");
                                        switch (index)
                                        {
                                            case 0:
                                                // Position 0 expects 0.
                                                if (sSATAPCIeComboPort5Strap == 0)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 1:
                                                // Position 1 expects 1.
                                                if (sSATAPCIeComboPort5Strap == 1)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                            case 2:
                                                // Position 2, the GPP_H23 pin mode, expects 3.
                                                if (sSATAPCIeComboPort5Strap == 3)
                                                {
                                                    logger.LogResult("Pass, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    isPass = true;
                                                }
                                                else
                                                {
                                                    logger.LogResult("Fail, sSATA / PCIe Combo Port 5 Strap value is {0}b.", Convert.ToString(sSATAPCIeComboPort5Strap, 2));
                                                    return false;
                                                }
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                        // Reached only when no port returned early and nothing threw. The step
                        // therefore passes even when an answer had no case in its check switch. A
                        // mismatch never gets here, because each Fail branch returns false at
                        // once, which also skips every port after it.
                        isPass = true;
                    }
                    catch (Exception ex)
                    {
                        // LogResult is called with composite-format strings elsewhere in this
                        // file. Braces in the exception text are swapped for parentheses so they
                        // are not read as format placeholders.
                        String failureMessage = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                        // If an action has been logged and is still waiting for its result, the
                        // failure becomes that result. Otherwise an action and a result are
                        // written together, so the log keeps its action/result pairing.
                        if (logger.WaitingAction)
                            logger.LogResult(failureMessage);
                        else
                            logger.LogActionAndResult("Error has been found while running the Test Step", failureMessage);
                        // Set after the failure is logged, so the return below reports the
                        // exception as a failed step.
                        isPass = false;
                    }
                    // False is only produced here after an exception; a mismatch or missing answer
                    // has already returned false above.
                    return isPass;

            }//switch   


        }
        /// <summary>
        /// Dialog handler reached through ITBHandleGUI. It shows a modal form built from
        /// testBlockTitle, the current question and Choices, and leaves the selection in
        /// _formAnswers.
        /// </summary>
        public void CreateAndDisplayGUI(EventArgs args)
        {
            // Cleared first so one port never reuses the previous port's dialog answers. If the
            // args are not a GUIEventArgs with Index 1, _formAnswers stays null and the read in
            // Exec fails the step through its catch.
            this._formAnswers = null;
            // The as cast gives null for any other EventArgs type, and the next check then leaves
            // _formAnswers null.
            GUIEventArgs guiEventArgs = args as GUIEventArgs;
            if (guiEventArgs == null)
                return;
            // Only Index 1 opens the form. Any other index also leaves _formAnswers null, which
            // fails the step when Exec reads element 0.
            if (guiEventArgs.Index == 1)
            {
                // The form gets the current question and list, so both must be set for the port
                // before the dialog is requested.
                using (SATAPCIeComboPortStrap satapcIeComboPortStrap = new SATAPCIeComboPortStrap(this.testBlockTitle, this.questions, this.Choices))
                {
                    // ShowDialog blocks until the form closes. That lets Exec read _formAnswers
                    // right after asking for the dialog.
                    satapcIeComboPortStrap.ShowDialog();
                    // Copied inside the using block, before the form is disposed.
                    this._formAnswers = satapcIeComboPortStrap.Answers;
                }
            }
        }
        /// <summary>
        /// Whether the step runs in manual mode is decided entirely by
        /// ManualOrAutomatedTeststep.IsManualPSS.
        /// </summary>
        public bool IsManual
        {
            get
            {
                // Evaluated on each read, so the result reflects whatever IsManualPSS returns at
                // that moment.
                return ManualOrAutomatedTeststep.IsManualPSS();
            }
        }      
        /// <summary>
        /// Carries which dialog to open; 1 is the only value CreateAndDisplayGUI handles.
        /// </summary>
        private class GUIEventArgs : EventArgs
        {
            /// <summary>
            /// Stores the dialog selector; Exec always passes 1.
            /// </summary>
            public GUIEventArgs(int index)
            {
                this.Index = index;
            }

            /// <summary>
            /// Read by CreateAndDisplayGUI to decide whether to show the form.
            /// </summary>
            public int Index { get; set; }
        }
    }
}
