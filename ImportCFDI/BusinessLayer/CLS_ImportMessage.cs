/*
 * Holds an import message's title and content, plus a counter and total from which percentage
 * progress is derived.
 */
using System;

namespace ImportCFDI.BusinessLayer
{
    public class CLS_ImportMessage
    {
        public string Title { get; set; }
        public string Content { get; set; }
        private int _Counter = 1;
        /// <summary>
        /// Each read returns the current value and then increments it, so reading Counter also
        /// advances Progress.
        /// </summary>
        public int Counter { get { return _Counter++;} set { _Counter = value;} }
        public int Total { get; set; }
        private int _Progress;
        /// <summary>
        /// Recomputed on every read, so a set value does not persist; for example, counter 3 with
        /// total 4 gives 75, and Total must be nonzero.
        /// </summary>
        public int Progress { get { _Progress = Convert.ToInt32(Math.Round((Double)(_Counter*100)/(Double)Total)); return _Progress; } set { _Progress = value; } }
    }
}
