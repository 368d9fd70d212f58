/*
 * Status payload with public, writable fields for a message and progress values. Each constructor
 * fills in the text or progress it is given and leaves the rest at their defaults.
 */
using System;

namespace ReactSharedObjects
{
    public class ReactStatusEventArgs : System.EventArgs
    {
        public string StatusText = "";

        /// <summary>
        /// No constructor sets the minimum or maximum, so both remain 0 unless a caller assigns
        /// them.
        /// </summary>
        public int ProgressMinValue = 0;
        public int ProgressMaxValue = 0;
        public int ProgressValue = 0;

        public ReactStatusEventArgs()
            : base()
        {
        }

        public ReactStatusEventArgs(string statusText) : base()
        {
            StatusText = statusText; ;
        }

        public ReactStatusEventArgs(string statusText, int progressValue)
            : this(statusText)
        {
            ProgressValue = progressValue;
        }

        public ReactStatusEventArgs(int progressValue)
            : base()
        {
            ProgressValue = progressValue;
        }
    }
}
