/*
 * Two-way choice, Compress or Decompress, with implicit values zero and one.
 */
namespace Ionic.Zlib
{
    public enum CompressionMode
    {
        Compress,
        Decompress
    }
}
