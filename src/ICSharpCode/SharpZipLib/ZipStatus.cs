/*
 * Three states of a zip job, and a callback taking a SharpZipResult.
 */
namespace ICSharpCode.SharpZipLib
{
    public enum ZipStatus
    {
        Running,
        Completed,
        Failed
    }

    public delegate void UnZipCompletedHandler(SharpZipResult result);
}
