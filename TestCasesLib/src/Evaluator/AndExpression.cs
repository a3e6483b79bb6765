/*
 * Parses a condition string into atomic expressions joined by the literal separator " AND " and
 * treats them as a conjunction: the constructor stores the input and parses it at once, and
 * Validate and Eval each hold only when every parsed Expression does.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TestCasesLib.Evaluator.Interfaces;
using Utils.Exceptions;

namespace TestCasesLib.Evaluator
{
    public class AndExpression : IEvalConditionItem
    {
        /// <summary>
        /// Matching is case-sensitive and needs both spaces, so "a and b" stays a single piece.
        /// </summary>
        const string AndString = " AND ";

        readonly List<Expression> _conditionsList;

        public AndExpression(string input)
        {
            Input = input;
            _conditionsList = new List<Expression>();
            Parse();
        }

        public string Input { get; private set; }

        public void Parse()
        {
            // Whitespace-only input is rejected here as well, since it is trimmed before the
            // check.
            if (string.IsNullOrEmpty(Input.Trim()))
            {
                throw new ConditionException("Unable To Parse Empty Condition String");
            }

            // Empty pieces are kept; "x=1 AND y=2" gives two expressions, and Split always returns
            // at least one piece, so the list is never empty.
            String[] AtomicExpressions = Input.Split(new string[] { AndString }, StringSplitOptions.None);

            foreach (String atomicExprInput in AtomicExpressions)
            {
                
                Expression atomicExpr = new Expression(atomicExprInput);

                _conditionsList.Add(atomicExpr);
            }
        }

        public bool Validate()
        {
            // all the atomic expressions need to be validate - Conjunction
            return _conditionsList.All(atomicExpr => atomicExpr.Validate());
        }

        public bool Eval(ExpressionRequestArgs requestArgs)
        {
            // all the atomic expressions need to be evaluated - Conjunction
            return _conditionsList.All(atomicExpr => atomicExpr.Eval(requestArgs));
        }
    }
}
