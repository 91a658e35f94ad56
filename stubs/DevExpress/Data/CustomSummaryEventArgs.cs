// Stands in for DevExpress (DevExpress.Data.CustomSummaryEventArgs): a step of computing a custom
// summary: Start once, Calculate for each row (RowHandle), Finalize once; the handler keeps the
// result in TotalValue.
using System;

namespace DevExpress.Data
{
    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(object Item, CustomSummaryProcess SummaryProcess, int RowHandle, object TotalValue)
        {
            this.Item = Item;
            this.SummaryProcess = SummaryProcess;
            this.RowHandle = RowHandle;
            this.TotalValue = TotalValue;
        }

        /// <summary>
        /// The summary item being computed.
        /// </summary>
        public object Item { get; private set; }
        public CustomSummaryProcess SummaryProcess { get; private set; }
        public int RowHandle { get; private set; }
        public object TotalValue { get; set; }

        /// <summary>
        /// True for a summary under all rows, false for a group's.
        /// </summary>
        public bool IsTotalSummary { get; set; }
    }
}
