/*
 * Describes one required document in a group: its type, status, text and files. Fixed Type strings
 * decide whether it is an identification, selfie or video document. StatusEnum maps to and from
 * the Status string, and CanView decides whether the document is shown.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public class DocumentModel
    {
        public string @object { get; set; }

        public object Id { get; set; }

        public string GroupType { get; set; }

        public object GroupId { get; set; }

        public string Type { get; set; }

        public string Status { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string VideoPhrase { get; set; }

        public List<DocumentFileModel> Files { get; set; }

        public bool IsFirstDocumentSent { get; set; }


        public StatusEnum StatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<StatusEnum>(Status);
            }
            set
            {
                Status = value.ToString();
            }
        }

        public List<string> DescriptionList
        {
            get
            {
                // Splits on '\n', so "a\nb" gives ["a", "b"]. A null Description throws inside the
                // try and returns null instead.
                try
                {
                    return Description.Split('\n').ToList();
                }
                catch
                {
                    return null;
                }
            }
        }

        public bool IsVideoDocument
        {
            get
            {
                return Type == "IDENTIFICATION_VIDEO";
            }
        }

        public bool IsIdentification
        {
            get
            {
                return Type == "IDENTIFICATION";
            }
        }

        public bool IsSelfieDocument
        {
            get
            {
                return Type == "IDENTIFICATION_SELFIE";
            }
        }

        public bool IsFaceDocument
        {
            get
            {
                return IsVideoDocument || IsSelfieDocument;
            }
        }

        /// <summary>
        /// Excluded from JSON serialization. Hidden only when the document is approved and has no
        /// files. Files is read only in that approved case because of short-circuiting, so a null
        /// Files list matters only when the status is APPROVED.
        /// </summary>
        [JsonIgnore]
        public bool CanView
        {
            get
            {
                return StatusEnum != StatusEnum.APPROVED || Files.Count != 0;
            }
        }

    }
}
