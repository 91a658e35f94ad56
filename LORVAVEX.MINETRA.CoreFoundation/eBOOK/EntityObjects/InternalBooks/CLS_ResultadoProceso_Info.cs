using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks
{
    /// <summary>
    /// The result of a notified process: its code (which notification template it feeds: for
    /// example DOWNLOAD_CENTER, SATPROCESS_RESOURCES_VERIFICATION), a caption and description,
    /// the values [DATA0]..[DATA5] of the template and the detail lines.
    /// </summary>
    public class CLS_ResultadoProceso_Info
    {
        /// <summary>
        /// One detail line of the result ([DETDATA0]..[DETDATA4] of the template).
        /// </summary>
        public class CLS_FieldRelation_Info
        {
            public string DetData0 { get; set; } = string.Empty;
            public string DetData1 { get; set; } = string.Empty;
            public string DetData2 { get; set; } = string.Empty;
            public string DetData3 { get; set; } = string.Empty;
            public string DetData4 { get; set; } = string.Empty;
        }

        public string ProcessCode { get; set; }
        public string Caption { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Data0 { get; set; } = string.Empty;
        public string Data1 { get; set; } = string.Empty;
        public string Data2 { get; set; } = string.Empty;
        public string Data3 { get; set; } = string.Empty;
        public string Data4 { get; set; } = string.Empty;
        public string Data5 { get; set; } = string.Empty;
        public bool SuccessExecution { get; set; } = true;
        public List<CLS_FieldRelation_Info> FieldsRelations { get; set; } = new List<CLS_FieldRelation_Info>();

        public CLS_ResultadoProceso_Info()
        {
        }

        public CLS_ResultadoProceso_Info(string ProcessCode)
        {
            this.ProcessCode = ProcessCode;
        }

        /// <summary>
        /// The text with the [DATA0]..[DATA5] marks replaced by the values.
        /// </summary>
        public string ReplaceData(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return Text;
            return Text.Replace("[DATA0]", Data0).Replace("[DATA1]", Data1).Replace("[DATA2]", Data2)
                .Replace("[DATA3]", Data3).Replace("[DATA4]", Data4).Replace("[DATA5]", Data5);
        }
    }
}
