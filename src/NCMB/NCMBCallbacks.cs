/*
 * Declares callback delegate types that each end with an NCMBException parameter; the internal one
 * also passes a status code and response text, the others a count, bytes, one object or a list.
 */
using System.Collections.Generic;

namespace NCMB
{
    internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);

    public delegate void NCMBCallback(NCMBException error);

    public delegate void NCMBCountCallback(int count, NCMBException error);

    public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);

    public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}
