/*
 * Internal enum of the four HTTP request methods.
 */
namespace NCMB.Internal
{
    internal enum ConnectType
    {
        GET,
        POST,
        PUT,
        DELETE,
    }
}
