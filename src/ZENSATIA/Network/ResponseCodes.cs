/*
 * Numeric codes whose values equal the matching standard HTTP status codes.
 */
namespace ZENSATIA.Network
{
    internal enum ResponseCodes : int
    {
        OK = 200,
        RESOURCE_NOT_FOUND = 404,
        AUTHENTICATION_REQUIRED = 407,
        SERVICE_UNAVAILABLE = 503
    }
}
