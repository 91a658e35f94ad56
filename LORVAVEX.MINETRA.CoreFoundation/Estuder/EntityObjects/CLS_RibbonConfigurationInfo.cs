namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    /// <summary>
    /// An element of the suite's ribbon (table DBRIBBONCONFIGURATION): a page (ItemType 0), a
    /// group of a page (1) or a button of a group (2) that starts a menu option.
    /// </summary>
    public class CLS_RibbonConfigurationInfo
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        /// <summary>Description: the caption.</summary>
        public string Descripcion { get; set; }
        public int ItemType { get; set; }
        public int Order { get; set; }
        public string ProgramCode { get; set; }
        /// <summary>The menu node (DBNIVMEN00.ID) a button starts.</summary>
        public int MenuOptionId { get; set; }
    }
}
