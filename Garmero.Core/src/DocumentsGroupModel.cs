/*
 * A titled group of required documents, with the group's type and status kept as raw strings.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class DocumentsGroupModel
    {
        public string @object { get; set; }

        public object Id { get; set; }

        public string Type { get; set; }

        public string Status { get; set; }

        public string Title { get; set; }

        public List<DocumentModel> CustomerDocuments { get; set; }
    }
}
