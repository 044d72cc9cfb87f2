using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// Error body of a failed reply: { "errors": [ { "code": ..., "message": ... } ] }.
    /// </summary>
    public class ErrorsModel
    {
        public List<ErrorModel> Errors { get; set; }
        public string ErrorMessage { get; set; }
    }
}
