/*
 * API result codes running from Successful = 1 through InvalidToken = 5.
 */
namespace Soldera.Models.Requests
{
    public enum APICodes
    {
        Successful = 1,
        UnknownError = 2,
        ParametersError = 3,
        RequestError = 4,
        InvalidToken = 5
    }
}
