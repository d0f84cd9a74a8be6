/*
 * A success flag and a message; the generic subclass adds a result list. Neither has a
 * parameterless constructor, so all values go in at construction.
 */
using System.Collections.Generic;

namespace Rx.Entities
{
    public class StatusEntity
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public StatusEntity(bool success, string message)
        {
            Success = success;
            Message = message;
        }
    }

    public class StatusEntity<T> : StatusEntity
    {
        public List<T> Result { get; set; }

        public StatusEntity(bool success, string message, List<T> result) : base(success, message)
        {
            Result = result;
        }
    }
}
