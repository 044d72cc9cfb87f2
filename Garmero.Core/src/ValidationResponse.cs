using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// The messages of a validation; it succeeds when none was added.
    /// </summary>
    public class ValidationResponse
    {
        public List<string> Errors { get; } = new List<string>();

        public bool Success => Errors.Count == 0;

        public void AddError(string message)
        {
            Errors.Add(message);
        }
    }
}
