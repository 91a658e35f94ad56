namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// A field of a book template: its column (FieldName), its kind (FieldType: TEXTO, NUMERO,
    /// FECHA...), the section it belongs to (SectionType 'E' header, 'D' detail) and where and how
    /// the book's capture screen shows it.
    /// </summary>
    public class CLS_Template_Fields
    {
        public char SectionType { get; set; }
        public string FieldType { get; set; }
        public string FieldName { get; set; }
        public string Description { get; set; }
        public int Coord_X { get; set; }
        public int Coord_Y { get; set; }
        public int Width { get; set; }
        public int TabIndex { get; set; }
        public int Length { get; set; }
        public bool Read_Only { get; set; }
        public string Letter { get; set; }
        public bool Hide { get; set; }
        public bool isMandatory { get; set; }
        public int BaseField { get; set; }
        public bool ActualizaChecka { get; set; }
        public bool MultiLine { get; set; }
        public bool IsEmail { get; set; }
        public string DefaultValue { get; set; }
    }
}
