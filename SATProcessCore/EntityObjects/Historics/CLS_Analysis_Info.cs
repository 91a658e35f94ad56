/*
 * Represents one analysis run for a project with its mode, executed analysis, result and the
 * detail rows it covers. It also reports whether every detail has reached the Processed or Done
 * step, or the Stopped step.
 */
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SATProcessCore.EntityObjects.Historics
{
    public class CLS_Analysis_Info
    {
        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string ProjectID = "ProjectID";
            public const string ProjectName = "ProjectName";
            public const string AnalysisMode = "AnalysisMode";
            public const string ExecutedAnalysis = "ExecutedAnalysis";
            public const string Result = "Result";
            public const string Solved = "Solved";
            public const string ExecutionID = "ExecutionID";
        }
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public AnalysisType AnalysisMode { get; set; }
        public AnalysisType ExecutedAnalysis { get; set; }
        public string Result { get; set; }
        public bool Solved { get; set; }
        public int ExecutionID { get; set; }
        public List<CLS_AnalysisDetail_Info> Details { get; set; }
        public bool IsNullObject { get; set; }
        /// <summary>
        /// True only when Details is non-empty and every item's Step is Processed or Done. For
        /// example, the steps Processed, Done, Stopped give 2 matches out of 3, so the result is
        /// false; an empty list is also false. Details must not be null here, or Any throws.
        /// </summary>
        public bool AllProcessed => Details.Any() ? Details.Count == Details.Count(x => x.Step == eHistoricStep.Processed || x.Step == eHistoricStep.Done) : false;
        /// <summary>
        /// Same rule as AllProcessed, with Stopped as the only accepted step.
        /// </summary>
        public bool AllStopped => Details.Any() ? Details.Count == Details.Count(x => x.Step == eHistoricStep.Stopped) : false;
        
        public CLS_Analysis_Info()
        {
            Details = new List<CLS_AnalysisDetail_Info>();
        }
        
    }
}
