using System;

namespace ZenreTra.Sdk.Enhancer
{
    /// <summary>
    /// The class definining an error occured while enhancing an assembly
    /// </summary>
    [Serializable]
    public class EnhancerError
    {
        /// <summary>
        /// Initializes a new EnhancerError
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <param name="errTxt">The error text</param>
        /// <param name="errCode">The error number</param>
        /// <param name="inClass">The class in which the error occured</param>
        /// <param name="inMethod">The method in which the error occured</param>
        /// <param name="inField">The field in which the error occured</param>
        /// <param name="inIndex">The index in which the error occured</param>
        /// <param name="type">Specifies if we are creating a warning</param>
        public EnhancerError(string fileName, string errTxt, int errCode, string inClass, string inMethod, string inField, string inIndex, MSGTYPE type)
            : this(fileName, errTxt, type)
        {
            // Location fields not set here keep their defaults: line and column -1, and null
            // names.
            this.errCode = errCode;
            this.className = inClass;
            this.methodName = inMethod;
            this.fieldName = inField;
            this.indexName = inIndex;
        }

        /** Line to display **/
		private int line = -1;
		/** Column to display **/
		private int column = -1;
        

        /// <summary>
        /// Initializes a new EnhancerError
        /// </summary>
        /// <param name="errTxt">The error text</param>
        public EnhancerError(string errTxt)
        {
            this.errTxt = errTxt;

        }

        /// <summary>
        /// Initializes a new EnhancerError
        /// </summary>
        /// <param name="fileName">The file name in which the erroe occured</param>
        /// <param name="errTxt">The error text</param>
       
        public EnhancerError(string fileName, string errTxt)
        {
            this.fileName = fileName;
            this.errTxt = errTxt;
        }

        /// <summary>
        /// Initializes a new EnhancerError
        /// </summary>
        /// <param name="fileName">The file name in which the erroe occured</param>
        /// <param name="errTxt">The error text</param>
        /// <param name="type">Specifies if we are creating a warning</param>
        public EnhancerError(string fileName, string errTxt, MSGTYPE type)
            : this(fileName, errTxt)
        {
            // Without this constructor chain the message type defaults to TYPE_ERROR.
            msgType = type;
        }

		/// <summary>
		/// Specifies the File Name in which the error occured
		/// </summary>
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// Line number of the error
		/// </summary>
		public int Line
		{
			get { return this.line; }
			set { this.line = value; }
		}

		/// <summary>
		/// Column number of the error
		/// </summary>
		public int Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

        /// <summary>
        /// Specifies an exception string if the enhancer warning was cased by an exception
        /// </summary>
        public string ExceptionString
        {
            get { return exceptionString; }
            set { exceptionString = value; }
        }

        /// <summary>
        /// Specifies the class in which the error occured
        /// </summary>
        public string ClassName
        {
            get { return className; }
        }

        /// <summary>
        /// Specifies the method in which the error occured
        /// </summary>
        public string MethodName
        {
            get { return methodName; }
        }

        /// <summary>
        /// Specifies the field in which the error occured
        /// </summary>
        public string FieldName
        {
            get { return fieldName; }
        }

        /// <summary>
        /// Specifies the index in which the error occured
        /// </summary>
        public string IndexName
        {
            get { return indexName; }
        }

        /// <summary>
        /// Specifies the error text
        /// </summary>
        public string ErrorText
        {
            get { return errTxt; }
        }

        /// <summary>
        /// Specifies the error number
        /// </summary>
        public int ErrorNumber
        {
            get { return errCode; }
        }

        /// <summary>
        /// Specifies if the error is a warning
        /// </summary>
        public bool IsWarning
        {
            get { return msgType == MSGTYPE.TYPE_WARNING; }
        }

        /// <summary>
        /// Specifies if the error is an info
        /// </summary>
        public bool IsInfo
        {
            get { return msgType == MSGTYPE.TYPE_INFO; }
        }

        /// <summary>
        /// Specifies if the error is an error
        /// </summary>
        public bool IsError
        {
            get { return msgType == MSGTYPE.TYPE_ERROR; }
        }

        /// <summary>
        /// returns a detailed version of the error message
        /// </summary>
        public string DetailedErrorMessage
        {
            get
            {
                // Only context parts that are not null are appended; the exception text goes on
                // its own lines after them, e.g. "x [class=A] [field=f]".
                string msg = errTxt +
                    (className != null ? " [class=" + className + "]" : "") +
                    (methodName != null ? " [method=" + methodName + "]" : "") +
                    (fieldName != null ? " [field=" + fieldName + "]" : "") +
                    (indexName != null ? " [index=" + indexName + "]" : "") +
                    (exceptionString != null ? "\nExceptionString:\n" + exceptionString : "");
                return msg;
            }
        }

        /// <summary>
        /// Returns the Enhancer error as a string
        /// </summary>
        /// <returns>The error as a string</returns>
        public override string ToString()
        {
            string pre = "";

            // Info messages get no prefix.
            switch (msgType)
            {
                case MSGTYPE.TYPE_ERROR:
                    pre = "Error: ";
                  break;
                case MSGTYPE.TYPE_WARNING:
                    pre = "Warning: ";
                  break;
                case MSGTYPE.TYPE_INFO:
                  break;
            }
            // A position is only printed when both line and column are set, e.g. "a.dll(3,7):
            // Error: ...".
            string pos = (line == -1 || column == -1) ? "" : "("+line+","+column+")";
            // The colon after the file name only appears when the name is not empty, so messages
            // without a file start straight with the prefix.
            return fileName+pos+((fileName !=null && fileName.Length > 0)?": ":"")+pre+DetailedErrorMessage;
        }

		// ERROR MESSAGE
		private int    errCode   = 0;
		private string errTxt    = null;
        private string exceptionString = null;
        private string className = null, methodName = null, fieldName = null, indexName = null;
        private string fileName;
		
        /// <summary>
        /// TYPE_ERROR is the default, so messages made without a type are reported as errors.
        /// </summary>
        private MSGTYPE msgType = MSGTYPE.TYPE_ERROR;
        /// <summary>
        /// Specifies the possible messages types supported be the enhancer
        /// </summary>
        public enum MSGTYPE
        {
            /// <summary>
            /// The error is an error
            /// </summary>
            TYPE_ERROR,
            /// <summary>
            /// The error is a warning
            /// </summary>
            TYPE_WARNING,
            /// <summary>
            /// The error is an info
            /// </summary>
            TYPE_INFO
        }


    }
}
