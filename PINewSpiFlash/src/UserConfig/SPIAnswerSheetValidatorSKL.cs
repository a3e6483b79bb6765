/*
 * Checks a filled-in SKL answer sheet against a schema file loaded through XmlUtils. It checks the
 * total step count first, then the answer count of each schema step's matching sheet step, and
 * finally every answer the schema marks as numeric, for parse style and range. Any failure,
 * including one from loading the schema, surfaces as a single Exception whose message starts with
 * the fixed prefix.
 */
using System;
using System.Xml.Serialization;
using Utils;
using PINewSpiFlash.SpiFlashForms;
using System.Windows.Forms;

namespace PINewSpiFlash.UserConfig
{
    public static class SPIAnswerSheetValidatorSKL
    {
        public static void ValidateSpiAnswerSheet(SPIAnswerSheetSKL answerSheet, string answersValidationFilePath)
        {
            const string exceptionPrefix = "The given SpiAnswerSheet is badly formatted. ";


            try
            {
                SpiAnswerSheetSchemaSKL answerSchema = XmlUtils.Deserialize<SpiAnswerSheetSchemaSKL>(answersValidationFilePath, null);

                //validate the expected number of steps
                if (answerSchema.ExpectedNumberOfSteps != answerSheet.Steps.Count)
                {
                    throw new Exception(string.Format("Missing steps. The expected number of steps is {0} but there are actually {1} steps",
                                                       answerSchema.ExpectedNumberOfSteps, answerSheet.Steps.Count));

                }
                // The schema drives the loop and sheet steps are matched by StepName, so the
                // earlier count check is the only guard against extra or differently named steps.
                foreach (StepSchemaSKL stepSchema in answerSchema.Steps)
                {
                    StepSKL stepAnswers = answerSheet.Steps.Find(s => s.StepName.Equals(stepSchema.StepName));

                    //validate the expected number of Answers for each step
                    if (stepAnswers.AnswersList.Count != stepSchema.ExpectedNumberOfAnswers)
                    {
                        throw new Exception(
                            string.Format("Missing answers in step {0}. The expected number of answers is {1} but there are actually {2} answers",
                                stepSchema.StepName, stepSchema.ExpectedNumberOfAnswers, stepAnswers.AnswersList.Count));


                    }
                    // validate specific answers in each step
                    for (int answerIndex = 0; answerIndex < stepSchema.ExpectedNumberOfAnswers; answerIndex++)
                    {
                        string actualAnswer = stepAnswers.AnswersList[answerIndex];
                        AnswerSchemaSKL answerSchema_ = stepSchema.AnswersList[answerIndex];

                        if (answerSchema_.NumberStyle != System.Globalization.NumberStyles.None) // the answer should be a number
                        {
                            if (answerSchema_.NumberStyle == System.Globalization.NumberStyles.HexNumber)
                            {
                                // int.TryParse with HexNumber rejects a 0x prefix, so it is
                                // stripped first, ignoring case: "0x1F" becomes "1F" and parses to
                                // 31.
                                if (actualAnswer.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    actualAnswer = actualAnswer.Substring(2);
                                }
                            }
                            int intAnswer;
                            if (!int.TryParse(actualAnswer, answerSchema_.NumberStyle, System.Globalization.CultureInfo.CurrentCulture, out intAnswer))
                            {
                                throw new Exception(string.Format("Answer {0} in step {1} should be styled as {2}.", answerIndex + 1, stepSchema.StepName, answerSchema_.NumberStyle));

                            }
                            // && binds tighter than ||, so each bound applies only when it is set:
                            // with MinValue 0 and MaxValue null, -1 fails and 5000 passes.
                            if (answerSchema_.MinValue != null && intAnswer < answerSchema_.MinValue ||
                                answerSchema_.MaxValue != null && answerSchema_.MaxValue < intAnswer)
                            {
                                throw new Exception(string.Format("Answer {0} in step {1} is out of range.", answerIndex + 1, stepSchema.StepName));

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept, so a caller sees the prefix followed by, for example,
                // "Answer 2 in step X is out of range."
                throw new Exception(exceptionPrefix + ex.Message);
            }

        }
    }
}
