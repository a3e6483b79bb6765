/*
 * Splits a condition on " OR " and builds one AndExpression per part, parsing in the constructor.
 * Validate needs every part to validate, while Eval is true as soon as any part evaluates true, so
 * later parts are not evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils.Exceptions;
using TestCasesLib.Evaluator.Interfaces;

namespace TestCasesLib.Evaluator
{
    class OrExpression : IEvalConditionItem
    {
        const string OrString = " OR ";
        private readonly List<AndExpression> _conditionsList;
        public OrExpression(string input)
        {
            Input = input;
            _conditionsList = new List<AndExpression>();
            Parse();
        }

        public string Input { get; private set; }

        public void Parse()
        {
            if (String.IsNullOrEmpty(Input.Trim()))
                throw new ConditionException("Unable To Parse Empty Condition String");
            // The separator includes its spaces and is case-sensitive, so "a==1 or b==2" stays one
            // part; "(x==1) OR (y==2)" gives "x==1" and "y==2".
            string[] conditionsStrings = Input.Split(new string[] { OrString }, StringSplitOptions.None);

            foreach (string singleCondition in conditionsStrings)
            {
                string curString = singleCondition.Trim();
                // Only one bracket is removed on each side, so "((a==1))" becomes "(a==1)".
                if(curString.StartsWith("("))
                {
                    curString = curString.Substring(1);
                }
                if(curString.EndsWith(")"))
                {
                    curString = curString.Substring(0, curString.Length - 1);
                }
                AndExpression singleConditionItem = new AndExpression(curString);
                _conditionsList.Add(singleConditionItem);
            }
        }

        public bool Validate()
        {
            return (_conditionsList.All(andExpr => andExpr.Validate()));
        }

        public bool Eval(ExpressionRequestArgs args)
        {
            return (_conditionsList.Any(andExpr => andExpr.Eval(args)));
        }
    }
}
