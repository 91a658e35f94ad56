/*
 * Compares per-day counts from SAT and BD for one RFC; the Difference values are stored as given,
 * not computed from the counts here.
 */
using System;

namespace SATProcessCore.EntityObjects.Historics
{
    public class CLS_Daily_Info
    {
        public DateTime Date { get; set; }
        public int AmountIssuedSAT { get; set; }
        public int AmountReceivedSAT { get; set; }
        public int AmountIssuedBD { get; set; }
        public int AmountReceivedBD { get; set; }
        public int DifferenceInIssued { get; set; }
        public int DifferenceInReceived { get; set; }
        public string RFC { get; set; }
    }
}
