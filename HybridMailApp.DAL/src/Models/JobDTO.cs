/*
 * Carries one print job's settings as plain integer ids, flags and text, plus the time it was
 * requested. Nothing here checks the ids against their lists.
 */
using System;

namespace HybridMailApp.DAL.Models
{
    public class JobDTO
    {
        public int JobId { get; set; }
        public int PaperSizeId { get; set; }
        public int PaperweightId { get; set; }
        public int EnvelopeSizeId { get; set; }
        public int PagesPerPack { get; set; }
        public int BRE { get; set; }
        public int TariffId { get; set; }
        public int JobStatusId { get; set; }
        public int JobTypeId { get; set; }
        public int OrganisationId { get; set; }
        public int PageCount { get; set; }
        public bool IsColour { get; set; }
        public bool IsDuplex { get; set; }
        public bool IsMulti { get; set; }
        /// <summary>
        /// These strings may be null; no property has a default other than its type's own.
        /// </summary>
        public string FileName { get; set; }
        public string Note { get; set; }
        public string CreatedUserId { get; set; }
        public DateTime DateRequested { get; set; }
    }
}
