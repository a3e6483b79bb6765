using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Utils;

namespace PIPSS.UserConfig
{
  /// <summary>
  /// Answers structure for the answers sheet.
  /// </summary>
  [XmlRoot(ElementName = "SpiUserConfig", IsNullable = false)]
  public struct PSSAnswerSheet
  {
    [XmlArray("StepsList"), XmlArrayItem("Step", IsNullable = false)]
    public List<Step> Steps { get; set; }
  }

  public struct Step
  {
    public AnswerSheet.SKLStepNames StepName { get; set; }

    [XmlArray("AnswersList"), XmlArrayItem("Answer", IsNullable = false)]
    public List<string> AnswersList { get; set; }
  }

  /// <summary>
  /// The schema of the PSS answers sheet, that used for validation.
  /// </summary>
  [XmlRoot(ElementName = "SpiAnswerSheetSchema", IsNullable = false)]
  public struct SpiAnswerSheetSchema
  {
    /// <summary>
    /// The number of steps.
    /// </summary>
    public uint ExpectedNumberOfSteps { get; set; }

    [XmlArray("StepsList"), XmlArrayItem("StepSchema", IsNullable = false)]
    public List<StepSchema> Steps { get; set; }
  }

  public struct StepSchema
  {
    public AnswerSheet.SKLStepNames StepName { get; set; }
    
    /// <summary>
    /// The number of answers for this step.
    /// </summary>
    public uint ExpectedNumberOfAnswers { get; set; }
    
    [XmlArray("AnswersList"), XmlArrayItem("AnswerSchema", IsNullable = false)]
    public List<AnswerSchema> AnswersList { get; set; }
  }

  public struct AnswerSchema
  {
    /// <summary>
    /// The answer must be equal or greater to this value.
    /// Doesn't validate if the value is null or if the style is other then Hexadecimal or Interger.
    /// </summary>
    public int? MinValue { get; set; }

    /// <summary>
    /// The answer must be equal or less to this value.
    /// Doesn't validate if the value is null or if the style is other then Hexadecimal or Interger.
    /// </summary>
    public int? MaxValue { get; set; }

    public NumberStyles NumberStyle { get; set; }
  }
  
  public static class PSSAnswerSheetValidator
  {
    /// <summary>
    /// Any failure, whether in loading the schema, a count mismatch or an answer that does not
    /// parse or falls out of range, is rethrown as a single "badly formatted" exception carrying
    /// the inner message.
    /// </summary>
    public static void ValidateSpiAnswerSheet(PSSAnswerSheet answerSheet, string answersValidationFilePath)
    {
      try
      {
        var validationSchema = XmlUtils.Deserialize<SpiAnswerSheetSchema>(answersValidationFilePath, null);

        // The total step count must match exactly, so both extra and missing steps are rejected.
        if (validationSchema.ExpectedNumberOfSteps != answerSheet.Steps.Count)
        {
          throw new Exception(string.Format("Missing steps. The expected number of steps is {0} but there are actually {1} steps", validationSchema.ExpectedNumberOfSteps, answerSheet.Steps.Count));
        }

        foreach(var stepSchema in validationSchema.Steps)
        {
          // Steps are matched by name, and only the first match is checked. Find returns a default
          // Step when a name is absent, and its null AnswersList then throws, which is reported as
          // badly formatted.
          var step = answerSheet.Steps.Find(s => s.StepName.Equals(stepSchema.StepName));

          if (step.AnswersList.Count != stepSchema.ExpectedNumberOfAnswers)
          {
            throw new Exception(string.Format("Missing answers in step {0}. The expected number of answers is {1} but there are actually {2} answers", stepSchema.StepName, stepSchema.ExpectedNumberOfAnswers, step.AnswersList.Count));
          }

          // The loop is bounded by the expected count and indexes the schema's AnswersList too, so
          // that list must hold at least that many entries.
          for (int i = 0; i < stepSchema.ExpectedNumberOfAnswers; i++)
          {
            string answer = step.AnswersList[i];
            AnswerSchema answerSchema = stepSchema.AnswersList[i];

            // Answers whose NumberStyle is None are left unchecked.
            if(answerSchema.NumberStyle != NumberStyles.None)
            {
              // The "0x" prefix is removed only for HexNumber, because that style rejects a
              // prefix. For example, "0x1F" becomes "1F", which parses to 31.
              if (answerSchema.NumberStyle == NumberStyles.HexNumber && answer.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
              {
                answer = answer.Substring(2);
              }

              if (!int.TryParse(answer, answerSchema.NumberStyle, CultureInfo.CurrentCulture, out int parsedValue))
              {
                throw new Exception(string.Format("Answer {0} in step {1} should be styled as {2}.", i + 1, stepSchema.StepName, answerSchema.NumberStyle));
              }

              // Either bound may be null and is then skipped. Both bounds are inclusive, so with
              // min 0 and max 1 the value 2 is rejected.
              if ((answerSchema.MinValue != null && parsedValue < answerSchema.MinValue) || (answerSchema.MaxValue != null && answerSchema.MaxValue < parsedValue))
              {
                throw new Exception(string.Format("Answer {0} in step {1} is out of range.", i + 1, stepSchema.StepName));
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception("The given PSSAnswerSheet is badly formatted. " + ex.Message);
      }
    }
  }
}
