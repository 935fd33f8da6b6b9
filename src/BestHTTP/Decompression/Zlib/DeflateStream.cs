/*
 * CompressionMode chooses compress or decompress; CompressionStrategy chooses Default, Filtered or
 * HuffmanOnly.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress = 0,

        Decompress = 1
    }

    public enum CompressionStrategy
    {
        Default = 0,

        Filtered = 1,

        HuffmanOnly = 2,
    }
}
