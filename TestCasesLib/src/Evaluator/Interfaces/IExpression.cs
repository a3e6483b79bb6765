/*
 * Extends a condition item with the parsed parts of one comparison: operator, type, left path and
 * right value.
 */
using Utils.Exceptions;
using Utils;
using Utils.GlobalParameter;

namespace TestCasesLib.Evaluator.Interfaces
{
    public interface IExpression : IEvalConditionItem
    {
        ConditionOperator CondOperator { get; }
        ConditionType CondType { get; set; }
        string[] LValue { get; }
        string RValue { get; }
    }
}
