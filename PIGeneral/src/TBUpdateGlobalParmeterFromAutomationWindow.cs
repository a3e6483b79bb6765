/*
 * Copies one automation-configuration value into a named global parameter by running an
 * UpdateGlobalParameter block. First it reads the AnswerSource setting of the "SPI/PSS Automation"
 * section. When that setting is QuestionsToUser, the update is skipped and the block still
 * succeeds.
 */
using System;
using Intel.PeTS.TDK;
using TestCasesLib;
using Utils.ResultsLog;
using Utils;
using PIGeneral.DataStruct;
using PIGeneral;

namespace PIGeneral
{
    [TestBlock(Name = "UpdateGlobalParmeterFromAutomationWindow", Description = "Update Global Parmeter From Automation Configuration Window")]
    class TBUpdateGlobalParmeterFromAutomationWindow : ITestBlock
    {
        public string GlobalParameterName
        {
            get;
            set;
        }

        public string ParameterName
        {
            get;
            set;
        }

        public string SectionName
        {
            get;
            set;
        }

        public bool Exec(ref IResultLogger logger)
        {
            string answerSourceValue = Utils.AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "AnswerSource");
            // Enum.Parse is case-sensitive and throws on text that matches no TestAnswersSource
            // name, or on null. Nothing here catches it, so the exception leaves Exec.
            TestAnswersSource answerSource = (TestAnswersSource)Enum.Parse(typeof(TestAnswersSource), answerSourceValue);
            if (answerSource == TestAnswersSource.QuestionsToUser)
            {
                logger.LogActionAndResult("Update Image Path Parmeter From Automation Window ?", "No need to Update Image Path Parmeter beacause answers are taken from user answers");
                return true;
            }

            // The value is passed on as read, including an empty or null result.
            string value = AutomationParameters.Instance.GetValuesBySectionAndName(SectionName, ParameterName);

            UpdateGlobalParameter settlementblock = new UpdateGlobalParameter();

            settlementblock.GlobalParameterName = GlobalParameterName;
            settlementblock.GlobalParameterValue = value;

            logger.LogActionAndResult("Updating Global Parameter From Config", $"Updating Global Parameter {GlobalParameterName} value to {value}");
            // The inner block's success or failure becomes this block's result.
            return settlementblock.Exec(ref logger);
        }
    }
}
