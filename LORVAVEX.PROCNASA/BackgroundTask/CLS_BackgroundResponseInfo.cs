using System.Data;

namespace LORVAVEX.PROCNASA.BackgroundTask
{
    /// <summary>
    /// What a background process reports to the screen that started it: the step (StepCustom,
    /// e.g. SHOWLOADING, ERROR, FINISHED), its messages and the values the step hands over.
    /// </summary>
    public class CLS_BackgroundResponseInfo
    {
        public string StepCustom { get; set; }
        public string MssgGral { get; set; }
        public string MssgDet { get; set; }
        public string MssgError { get; set; }
        public bool BoolValue { get; set; }
        public int IntValue { get; set; }
        public string StrValue { get; set; }
        public DataTable TableValue { get; set; }
        public object Obj { get; set; }
        public object ObjList { get; set; }
    }
}
