/*
 * Parses one condition of the form left operator right, where the operator is == or !=, and
 * evaluates it against live values. The constructor runs Parse, which splits Input on the
 * operator, stores the trimmed right side as RValue, and classifies the left side either as a
 * GetValue command or as a dot path whose first segment names a ConditionType. Eval looks up the
 * evaluator for CondType, which reports whether the current value equals RValue, and negates that
 * answer for !=. The compared values come from package commands, global parameters, the loop
 * iteration or reflected config entity properties; the iteration and the repository arrive through
 * ExpressionRequestArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Utils.Exceptions;
using System.Reflection;
using Utils;
using Utils.GlobalParameter;
using System.ComponentModel;
using ConfigCore.DataStructure.Entiteis;
using System.Collections;
using TestCasesLib.Evaluator.Interfaces;
using ConfigCore.DataStructure;
using ConfigCore.ConfigEngine;
using ConfigCore;
using log4net;


namespace TestCasesLib.Evaluator
{
    public class Expression : IExpression
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(Expression));
        /// <summary>
        /// Its keys serve twice: as the separators Parse splits Input on, and to look up the
        /// operator found in Input.
        /// </summary>
        private readonly Dictionary<string, ConditionOperator> _operatorDic;
        private readonly Dictionary<ConditionType, ValidateFunc> _validateFuncDic;
        /// <summary>
        /// Eval picks the evaluator by CondType; a type with no entry, such as Unidentified, raises
        /// a KeyNotFoundException that Eval wraps.
        /// </summary>
        private readonly Dictionary<ConditionType, EvaluateFunc> _evaluateFuncDic;
        private delegate bool EvaluateFunc(ExpressionRequestArgs args);
        private delegate bool ValidateFunc();
        private const string ErrorInvalidConditionString = "Invalid Condition String";
        private const string ErrorUnableToParseEmptyString = "Unable To Parse Empty String";
        private const string ErrorUnableToParseString = "Unable To Parse String";
        private const string ErrorUnableToEvalString = "Unable to evaluate the following condition: \nRun if ";
        private const string ErrorUnableToValidateString = "Unable to validate the condition";

        private bool IsThereGetVal(string expressionStr)
        {
            // Matches a "!" followed by GetValue( with two or three word arguments and an optional
            // trailing "!" or "?"; spaces are allowed between tokens and the match may sit
            // anywhere in the string.
            return new Regex(@"! *GetValue *\( *(\w+) *, *(\w+) *(, *(\w+))? *\)([!?])?").Match(expressionStr).Success;
        }

        private bool GetValCommandStringValidator(string getValCommandStr)
        {
            // The command string is accepted only when it parses into exactly three parts.
            if (TestStepCommunicator.Me.ParseParamterValue(getValCommandStr).Length == 3)
            {
                return true;
            }
            return false;
        }
        
        public Expression(string input)
        {
            Input = input;
            _validateFuncDic = new Dictionary<ConditionType, ValidateFunc>()
                                   {
                                       {ConditionType.GetValue, ValidateViaGetValues},
                                       {ConditionType.GlobalParameter, ValidateViaGlobalParameters},
                                       {ConditionType.Config, ValidateViaConfigProperties },
                                       { ConditionType.TcLoopIteration, ValidateViaLoopIteration}
                                   };
            _evaluateFuncDic = new Dictionary<ConditionType, EvaluateFunc>()
                                   {
                                       {ConditionType.GetValue, EvalViaGetValues},
                                       {ConditionType.GlobalParameter, EvalViaGlobalParameters},
                                       {ConditionType.Config, EvalViaConfigProperties },
                                       { ConditionType.TcLoopIteration, EvalViaLoopIteration}
                                   };
            _operatorDic = new Dictionary<string, ConditionOperator>()
                               {
                                   {"==", ConditionOperator.Equal},
                                   {"!=", ConditionOperator.NotEqual}
                               };
            // Parsing runs here, so a malformed input makes the constructor throw a
            // ConditionException.
            Parse();
        }

        public string Input { get; private set; }
        public ConditionOperator CondOperator { get; private set; }
        /// <summary>
        /// Unlike the other parsed values this one has a public setter, so it can change after
        /// Parse.
        /// </summary>
        public ConditionType CondType { get; set; }
        public string[] LValue { get; private set; }
        public string RValue { get; private set; }

        public void Parse()
        {
            try
            {
                // Trim is called on Input directly, so a null Input raises a
                // NullReferenceException, which the catch below still wraps as a
                // ConditionException.
                if (String.IsNullOrEmpty(Input.Trim()))
                    throw new ConditionException(ErrorUnableToParseEmptyString);
                string[] validOperators = _operatorDic.Keys.ToArray();
                // RemoveEmptyEntries drops empty pieces, so input with no operator or with nothing
                // on one side, such as "==5", yields one part and is rejected; "a==b==c" yields
                // three parts and is rejected too.
                string[] splittedInput = Input.Split(validOperators, StringSplitOptions.RemoveEmptyEntries);
                if (splittedInput.Length != 2)
                {
                    throw new ConditionException(ErrorInvalidConditionString, Input);
                }
                foreach (string resultOperator in validOperators)
                {
                    if (Input.Contains(resultOperator))
                    {
                        // The first operator key found anywhere in Input decides CondOperator.
                        CondOperator = _operatorDic[resultOperator];
                        break;
                    }
                }
                RValue = splittedInput[1].Trim();
                if(IsThereGetVal(splittedInput[0]) == true)
                {
                    CondType = ConditionType.GetValue;
                    // A GetValue command keeps the whole trimmed left side as the single LValue
                    // entry.
                    LValue = new string[] { splittedInput[0].Trim() };
                }
                else
                {
                    // Other conditions are dot paths: the first segment names the ConditionType,
                    // matched case-insensitively, and the rest become LValue. For example
                    // "Config.Tester.Board.Speed==5" gives type Config and LValue {Tester, Board,
                    // Speed}, while "TcLoopIteration==3" gives an empty LValue.
                    string[] tempLValue = splittedInput[0].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    LValue = new string[tempLValue.Length - 1];
                    Array.Copy(tempLValue, 1, LValue, 0, tempLValue.Length - 1);
                    // Enum.TryParse also accepts numeric text and the name Unidentified, so both
                    // pass this check.
                    if(!Enum.TryParse(tempLValue[0].Trim(),true, out ConditionType condType))
                    {
                        throw new ConditionException(ErrorInvalidConditionString, Input);
                    }
                    CondType = condType;

                }
            }
            catch (Exception e)
            {
                // Every failure, including the ConditionExceptions thrown above, is rethrown as
                // one ConditionException built from Input and the caught exception.
                throw new ConditionException(ErrorUnableToParseString, Input, e);
            }

        }
        public bool Validate()
        {
            // A condition whose type parsed as Unidentified is rejected with a plain Exception.
            if (this.CondType == ConditionType.Unidentified)
            {
                throw new Exception("The condition type is illegal");
            }

            try
            {
                return true;
            }
            catch
            {
                throw new Exception(ErrorUnableToValidateString);
            }
        }

        private bool ValidateViaGetValues()
        {
            // A wrong segment count throws; a failing or throwing command check returns false.
            if (LValue.Length != 1)
            {
                throw new Exception(ErrorInvalidConditionString);
            }
            try
            {
                if (!GetValCommandStringValidator(LValue[0]))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private bool ValidateViaGlobalParameters()
        {
            if (LValue.Length != 1)
            {
                throw new Exception(ErrorInvalidConditionString);
            }
            try
            {
                // The parameter must exist and RValue must be valid for the parameter's registered
                // type; any exception counts as invalid.
                if(!GlobalParameterManager.Instance.Exist(LValue[0]))
                {
                    return false;
                }
                return GlobalParameterManager.Instance.IsValid(GlobalParameterManager.Instance.getTypeByName(LValue[0]), RValue);
            }
            catch
            {
                return false;
            }
        }

        private bool ValidateViaConfigProperties()
        {
            return true;
        }

        /// <summary>
        /// Walks a property path by declared types: each name is looked up case-insensitively as a
        /// public instance property of the previous property's type. Returns false at the first
        /// missing name; on success propInfo is the last property, or null for an empty path.
        /// </summary>
        private bool GetPropertyInfo(
            Type curType, 
            IEnumerable<string> propertiesHierarchy,
            out PropertyInfo propInfo)
        {
            propInfo = null;
            foreach (string singleProperty in propertiesHierarchy)
            {
                propInfo = curType.GetProperty(singleProperty, BindingFlags.IgnoreCase | 
                                                                BindingFlags.Instance | 
                                                                BindingFlags.Public);
                if (propInfo == null)
                    return false;
                curType = propInfo.PropertyType;
            }
            return true;

        }

        /// <summary>
        /// The role must be an EntityRole name, matched case-sensitively; the entity is the first
        /// in AllEntities that is selected, shares at least one role flag, and whose class or a
        /// base class is named entityName. True is returned once the role parses, even when nothing
        /// matches and entity stays null.
        /// </summary>
        private bool GetEntity(
            string role,
            string entityName,
            ConfigRepository configRepository,
            out GenericEntity entity)
        {
            entity = null;
            if (LValue.Length < 3)
                return false;

            if (!Enum.TryParse(role, out EntityRole expectedRole))
                return false;
            entity = configRepository.AllEntities.Find(singleEntity =>
            singleEntity.Selected && ((singleEntity.Role & expectedRole) != 0)
            && CheckEntityTypeMatch(singleEntity, entityName));
            return true;
        }

        /// <summary>
        /// Compares only the simple type name, without namespace, up the BaseType chain to object,
        /// so entityName "Object" matches any entity.
        /// </summary>
        private bool CheckEntityTypeMatch(GenericEntity entity, string entityName)
        {
            Type curType = entity.GetType();
            while (true)
            {
                if (curType.Name == entityName)
                    return true;
                curType = curType.BaseType;
                if (curType == null)
                    break;
            }
            return false;
        }

       private bool ValidateViaLoopIteration()
        {
            if (LValue.Length != 0)
            {
                throw new Exception(ErrorInvalidConditionString);
            }
            // A loop condition has no path segments, and its right side must parse as an unsigned
            // 32-bit integer.
            return UInt32.TryParse(RValue, out UInt32 value);
        }

        public bool Eval(ExpressionRequestArgs requestArgs)
        {
            try
            {
                bool retVal = _evaluateFuncDic[CondType](requestArgs);
                switch (CondOperator)
                {
                    case ConditionOperator.Equal:
                        return retVal;
                    case ConditionOperator.NotEqual:
                        return (!retVal);
                    default:
                        throw new Exception("Operator not supported");
                }
            }
            catch (Exception e)
            {
                // The original exception reaches only the debug log; the rethrown Exception
                // carries the error text and Input but no inner exception.
                e.ReportToDebugLog(_debugLog);
                throw new Exception(ErrorUnableToEvalString + Input);
            }
        }

        private bool EvalViaGetValues(ExpressionRequestArgs args)
        {
            if (!String.IsNullOrEmpty(LValue[0]))
            {
                // The value is fetched as a string and compared to RValue with exact,
                // case-sensitive equality; an empty command string yields false.
                string actVal = TestStepCommunicator.Me.GetValueByPackageCommand(LValue[0], Type.GetType("System.String"));
                if(actVal == RValue)
                    return true;
            }
            return false;
        }
       
        private bool EvalViaGlobalParameters(ExpressionRequestArgs args)
        {
            // A missing parameter counts as not equal, so "GlobalParameter.Mode!=Fast" with no
            // Mode parameter evaluates to true.
            if (!GlobalParameterManager.Instance.Exist(LValue[0]))
            {
                return false;
            }
            string actualValue = GlobalParameterManager.Instance[LValue[0]];
            return   (actualValue != null) && (actualValue.Equals(RValue));
        }

        private bool EvalViaLoopIteration(ExpressionRequestArgs args)
        {
            // UInt32.Parse throws for a non-numeric RValue, and Eval turns that into its
            // evaluation error.
            return (args.TestCaseLoopIteration == UInt32.Parse(RValue));
        }

        private bool EvalViaConfigProperties(ExpressionRequestArgs args)
        {
            PropertyInfo propInfo = null;
            // LValue must hold a role, an entity type name and at least one property name; for
            // example {Tester, Board, Speed, Max} walks Speed and then Max.
            if (LValue.Length < 3)
                return false;
            try
            {
                object curObj;
                GenericEntity entity;
                if (!GetEntity(LValue[0], LValue[1], args.ConfigRepository, out entity))
                    return false;
                curObj = entity;
                Type curType = entity.GetType();
                string[] propertiesHierarchies = new string[LValue.Length - 2];
                Array.Copy(LValue, 2, propertiesHierarchies, 0, LValue.Length - 2);
                // This walk uses the runtime type of each value reached, so properties of derived
                // types are found; a missing property or a null value along the path throws and
                // ends in the catch as false.
                foreach (string singleProperty in propertiesHierarchies)
                {
                    propInfo = curObj.GetType().GetProperty(singleProperty, BindingFlags.IgnoreCase |
                                                                    BindingFlags.Instance |
                                                                    BindingFlags.Public);
                    curObj = propInfo.GetValue(curObj, null);
                }
                if (propInfo == null)
                    return false;
                // RValue is converted with the converter of the last property's declared type, so
                // "5" compares as the number 5 for an int property; a failed conversion also
                // returns false.
                TypeConverter converter = TypeDescriptor.GetConverter(propInfo.PropertyType);
                if (converter == null)
                    return false;
                return curObj.Equals(converter.ConvertFromString(RValue));
            }
            catch
            {
                return false;
            }
        }

       
    }

    public struct ExpressionRequestArgs
    {
        public UInt32 TestCaseLoopIteration { get; set; }
        /// <summary>
        /// Nothing is stored here: every read returns the shared ConfigRepository.Instance.
        /// </summary>
        public ConfigRepository ConfigRepository { get { return ConfigRepository.Instance; } }
    }

}
