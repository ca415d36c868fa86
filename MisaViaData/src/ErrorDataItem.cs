/*
 * Holds one error record as a plain mutable object: the time it occurred, its text and its numeric
 * code, each exposed through a read-write property over a private backing field with no validation
 * or conversion.
 */
#region Using Directives

using System;

using MisaVia.Localization;
#endregion

namespace MisaVia.Data
{
    public class ErrorDataItem
    {
        #region Properties

        public DateTime ErrorTime
        {
            get { return this.errorTime; }
            set { this.errorTime = value; }
        }

        public string ErrorString
        {
            get { return this.errorString; }
            set { this.errorString = value; }
        }

        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }

        #endregion

        #region Fields

        private DateTime errorTime;
        private string errorString;
        private int errorCode;

        #endregion
    }
}
