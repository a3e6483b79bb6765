/*
 * Defines the abstract FactorItem base and a single EmptyFactor, created lazily, whose factor type
 * is Empty.
 */
using System;

namespace FactorCheckLibrary.Configuration
{
    /// <summary>
    /// Class defining common Factor  settings
    /// </summary>
    public abstract class FactorItem
    {
        protected FactorItem()
        {
        }
    }

    public class EmptyFactor : Configuration.Factor
    {
        /// <summary>
        /// volatile makes the instance written inside the lock visible to threads that read it
        /// without locking in the first check.
        /// </summary>
        private static volatile EmptyFactor instance;
        private static object syncRoot = new Object();

        private EmptyFactor()
        {
        }

        public static EmptyFactor Instance
        {
            get 
            {
                if (instance == null) 
                {
                    lock (syncRoot) 
                    {
                        // The second check stops two threads that both passed the first check from
                        // each creating an instance.
                        if (instance == null) 
                            instance = new EmptyFactor();
                    }
                }

                return instance;
            }
        }

        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.Empty;
            }
        }
    }
}
