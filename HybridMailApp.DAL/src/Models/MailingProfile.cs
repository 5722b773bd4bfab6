namespace HybridMailApp.DAL.Models
{
    /// <summary>
    /// The ids are the positions chosen in MailingOptions' lists.
    /// </summary>
    public class MailingProfile
    {
        public string Name { get; set; }
        public int PapersizeId { get; set; }
        public int EnvelopeId { get; set; }
        public int PaperweightId { get; set; }
        public int PostageId { get; set; }
        public int PagesPerPack { get; set; }
        public int BREId { get; set; }
        public bool Colour { get; set; }
        public bool Duplex { get; set; }
    }
}
