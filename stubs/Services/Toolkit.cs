// Stand-in for the SDK's Toolkit.md5: the MD5 of the UTF-8 text as lowercase hex.
using System.Security.Cryptography;
using System.Text;

public static class Toolkit
{
    public static string md5(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
