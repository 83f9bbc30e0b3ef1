/*
 * Exception type whose message can come from an EnhancerError's ErrorText, keeping that error for
 * callers.
 */
using System;

namespace ZenreTra.Sdk.Enhancer
{
    [Serializable]
    public class EnhancerException : Exception
    {
        private EnhancerError error;
    
        public EnhancerException(
            EnhancerError err) : base (err.ErrorText)
        {
            this.error = err;
        }
        
        /// <summary>
        /// Error stays at its default value here and in the message-only constructor.
        /// </summary>
        public EnhancerException(string errTxt, Exception e) : base(errTxt,e)
        {
        }

        public EnhancerException(string errTxt) : base(errTxt)
        {
        }

        /// <summary>
        /// Returns the error passed to the EnhancerError constructor.
        /// </summary>
        public EnhancerError Error
        {
            get
            {
                return this.error;
            }
        }
    }
}
