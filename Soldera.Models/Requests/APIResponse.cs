/*
 * Wraps an API reply with a success flag, message, integer code and typed result. The
 * parameterless constructor sets success, an empty message, code 0 (which no APICodes member uses)
 * and default(T).
 */
using System;


namespace Soldera.Models.Requests
{
    public class APIResponse<T>
    {
        public APIResponse()
        {
            Successful = true;
            Message = String.Empty;
            ResponseCode = 0;
            Result = default(T);
        }

        public APIResponse(bool successful, string message, int responseCode, T result)
        {
            Successful = successful;
            Message = message;
            ResponseCode = responseCode;
            Result = result;
        }

        public bool Successful { get; set; }
        public string Message { get; set; }
        public int ResponseCode { get; set; }
        public T Result { get; set; }
    }
}
