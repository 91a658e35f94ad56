namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    /// <summary>
    /// A template of the e-mails the programs send (EmailTemplate_Sist): its name, subject and body,
    /// the body with @ placeholders the sender fills in.
    /// </summary>
    public class CLS_EmailTemplateInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
