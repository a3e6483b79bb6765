/*
 * Checks a deserialized SpiAnswerSheet against a schema file. The sheet must have exactly the
 * expected number of steps, each schema step must have exactly its expected answer count, and each
 * answer that has a number style must parse in that style and lie within the optional bounds.
 * Every failure is rethrown as one exception that starts with a fixed "badly formatted" prefix.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Utils;

namespace PINewSpiFlash.UserConfig
{
    public static class SpiAnswerSheetValidator
    {
        /// <summary>
        /// Validates the given <see cref="SpiAnswerSheet"/> object according to the given xml file.
        /// </summary>
        public static void ValidateSpiAnswerSheet(SpiAnswerSheet answerSheet, string answersValidationFilePath)
        {
            try
            {
                SpiAnswerSheetSchema validationStructure =
                    XmlUtils.Deserialize<SpiAnswerSheetSchema>(answersValidationFilePath);

                // The uint and int counts are compared after promotion to long, so, for example,
                // 12 expected against 11 present throws before any step is examined.
                if (validationStructure.ExpectedNumberOfSteps != answerSheet.Steps.Count)
                {
                    throw new Exception(string.Format("Missing steps. The expected number of steps is {0} but there are actually {1} steps",
                        validationStructure.ExpectedNumberOfSteps, answerSheet.Steps.Count));
                }

                foreach (StepSchema stepSchema in validationStructure.Steps)
                {
                    // List.Find returns default(Step) when no sheet step has this name.
                    Step stepObj = answerSheet.Steps.Find(s => s.StepName.Equals(stepSchema.StepName));

                    // An answer count that differs either way is rejected, so extra answers fail
                    // just as missing ones do.
                    if (stepObj.AnswersList.Count != stepSchema.ExpectedNumberOfAnswers)
                    {
                        throw new Exception(string.Format("Missing answers in step {0}. The expected number of answers is {1} but there are actually {2} answers",
                            stepSchema.StepName, stepSchema.ExpectedNumberOfAnswers, stepObj.AnswersList.Count));
                    }

                    for (int answerIndex = 0; answerIndex < stepSchema.ExpectedNumberOfAnswers; answerIndex++)
                    {
                        string answer = stepObj.AnswersList[answerIndex];
                        AnswerSchema answerSchema = stepSchema.AnswersList[answerIndex];

                        // Answers with NumberStyles.None are accepted as any text without parsing.
                        if (answerSchema.NumberStyle != NumberStyles.None)
                        {
                            // Deal with the case of hex numbers with a prefix of '0x' for example.
                            if (answerSchema.NumberStyle == NumberStyles.HexNumber)
                            {
                                const string hexPrefix = "0x";
                                // The prefix test ignores case, so "0x1F" and "0X1F" both become
                                // "1F", which parses as 31.
                                if (answer.StartsWith(hexPrefix, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    answer = answer.Substring(hexPrefix.Length);
                                }
                            }

                            int tmp;
                            // Parsing uses the current culture. With HexNumber, values that have
                            // the top bit set come out negative; for example, "FFFFFFFF" gives -1
                            // before the range check.
                            if (int.TryParse(answer, answerSchema.NumberStyle, CultureInfo.CurrentCulture, out tmp) == false)
                            {
                                throw new Exception(string.Format("Answer {0} in step {1} should be styled as {2}.",
                                    answerIndex + 1, stepSchema.StepName, answerSchema.NumberStyle));
                            }

                            // && binds tighter than ||, so each bound is tested only when present;
                            // with MinValue 0 and MaxValue 7, "8" is out of range and "7" passes.
                            if (answerSchema.MinValue != null && tmp < answerSchema.MinValue ||
                                answerSchema.MaxValue != null && answerSchema.MaxValue < tmp)
                            {
                                throw new Exception(string.Format("Answer {0} in step {1} is out of range.",
                                    answerIndex + 1, stepSchema.StepName));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps every failure, including the ones thrown above, so callers see one
                // exception type whose message starts with the fixed prefix.
                throw new Exception("The given SpiAnswerSheet is badly formatted. " + e.Message);
            }
        }
    }
}
