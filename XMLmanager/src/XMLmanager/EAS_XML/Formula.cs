/*
 * Holds a named formula as text plus an NCalc Expression parsed from it, or supplied ready-made by
 * the second constructor.
 */
using System;
using NCalc;

namespace XMLmanager.EAS_XML
{
    [Serializable]
    public class Formula
    {
        private String str;
        private String name;
        private Expression exp;

        public String Str { get { return str; } set { str = value; } }
        public String Name { get { return name; } set { name = value; } }

        /// <summary>
        /// Str and Exp are set independently, so changing one leaves the other as it was.
        /// </summary>
        public Expression Exp { get { return exp; } set { exp = value; } }
        
        public Formula (String str, String name)
        {
            this.str = str;
            this.name = name;
            exp = new Expression(str);
        }

        public Formula(String str, String name, Expression exp)
        {
            this.str = str;
            this.name = name;
            this.exp = exp;
        }
        
    }
}
