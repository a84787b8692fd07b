/*
 * Holds a fixed limit date and reports whether the current local time is still within that day or
 * earlier.
 */
using System;
using System.Windows.Forms.VisualStyles;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace StbToGH
{
    public class TimeValidation
    {
        public DateTime Limit { get; private set; }

        public TimeValidation(int year, int month, int day)
        {
            // The DateTime constructor throws for an impossible date, such as month 13 or day 32.
            this.Limit = new DateTime(year, month, day);
        }

        /// <summary>
        /// リミットが過ぎている = 期限の切れた日付になっている場合はfalse
        /// </summary>
        public bool IsValid()
        {
            DateTime today = DateTime.Now;

            // Adding one day keeps the limit day valid to its end: any moment on that day passes,
            // and midnight at the start of the next day fails.
            if (today < this.Limit.AddDays(1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
