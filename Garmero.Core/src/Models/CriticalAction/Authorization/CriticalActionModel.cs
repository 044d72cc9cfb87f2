/*
 * Carries one sensitive action awaiting authorization: its identifiers, the held PendingObject,
 * requester and group details, string dates, and enum views over Type and Status.
 */
using Newtonsoft.Json;
using System;

namespace Garmero.Core.Models.CriticalAction.Authorization
{
    /// <summary>
    /// Sensitive action awaiting authorization. Type and Status stay raw strings and are parsed on
    /// each read.
    /// </summary>
    public class CriticalActionModel
    {
        public string Id { get; set; }
        public string ObjectId { get; set; }
        /// <summary>
        /// Typed as object, so callers must cast or inspect it before use.
        /// </summary>
        public object PendingObject { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string ExpirationDate { get; set; }
        public string Description { get; set; }
        public CriticalActionGroupModel Group { get; set; }
        public string RequesterName { get; set; }
        public string DateCreated { get; set; }
        public string AuthorizationKey { get; set; }

        /// <summary>
        /// Nothing is cached, so a changed Type string shows on the next read.
        /// </summary>
        public CriticalActionType TypeEnum => EnumUtils.GetEnum<CriticalActionType>(Type);
        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
    }
}
