using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

/// <summary>
/// zlib compression (deflate with the zlib header and checksum) of files, bytes, streams and
/// strings; a compressed string is its UTF-8 bytes compressed, in Base64.
/// </summary>
public class ZlibCompress
{
    /// <summary>The size of the buffer the data is copied through.</summary>
    public static int ZIP_BUFFER_SIZE = 4096;

    /// <summary>Writes the compressed source file to target; false where either file can't be used.</summary>
    public static bool CompressFile(string source, string target) { return ConvertFile(source, target, CompressStream); }

    public static bool DecompressFile(string source, string target) { return ConvertFile(source, target, DecompressStream); }

    static bool ConvertFile(string source, string target, Func<Stream, Stream> convert)
    {
        try
        {
            using (Stream input = File.OpenRead(source))
            using (Stream output = File.Create(target))
            {
                Copy(convert(input), output);
            }
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    public static byte[] CompressBytes(byte[] data) { return ((MemoryStream)CompressStream(new MemoryStream(data))).ToArray(); }

    public static byte[] DecompressBytes(byte[] data) { return ((MemoryStream)DecompressStream(new MemoryStream(data))).ToArray(); }

    /// <summary>The compressed rest of the stream, as a new stream at its start.</summary>
    public static Stream CompressStream(Stream data)
    {
        MemoryStream result = new MemoryStream();
        using (DeflaterOutputStream zip = new DeflaterOutputStream(result) { IsStreamOwner = false })
        {
            Copy(data, zip);
        }
        result.Position = 0;
        return result;
    }

    public static Stream DecompressStream(Stream data)
    {
        MemoryStream result = new MemoryStream();
        using (InflaterInputStream zip = new InflaterInputStream(data) { IsStreamOwner = false })
        {
            Copy(zip, result);
        }
        result.Position = 0;
        return result;
    }

    static void Copy(Stream from, Stream to) { from.CopyTo(to, ZIP_BUFFER_SIZE); }

    public static string CompressString(string data) { return Convert.ToBase64String(CompressBytes(Encoding.UTF8.GetBytes(data))); }

    public static string DecompressString(string data) { return Encoding.UTF8.GetString(DecompressBytes(Convert.FromBase64String(data))); }
}
