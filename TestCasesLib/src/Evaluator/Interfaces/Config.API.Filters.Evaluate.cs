/*
 * Defines the condition kinds and comparison operators an expression can hold, and the contract
 * every condition item follows: parse its input, validate it, evaluate it.
 */
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;



namespace TestCasesLib.Evaluator.Interfaces
{
    public enum ConditionType
    {
        Unidentified,
        GetValue,
        GlobalParameter,
        Config,
        TcLoopIteration,
    }

    public enum ConditionOperator
    {
        None,
        Equal,
        NotEqual
    }

    public interface IEvalConditionItem
    {
        string Input { get; }
        bool Eval(ExpressionRequestArgs requestArgs);
        void Parse();
        bool Validate();
    }
}
