/*
 * Derives a 23-character token from a string. Get builds four uppercase hex digests from
 * differently cut and salted copies of the input: MD5, SHA-1, SHA-256, and MD5 of a SHA-1 hex
 * string. It then picks characters from them at fixed indices, so the same input always gives the
 * same token. The helpers only hash and hex-encode, and all of the mixing happens in Get.
 */
using System.Security.Cryptography;
using System.Text;

public static class Encryption
{
    /// <summary>
    /// Needs at least five characters because input[4] is read, and shorter input throws
    /// IndexOutOfRangeException before any hashing.
    /// </summary>
    public static string Get(string input)
    {
        string md5first = GetMD5(input[4] + "SALT_PLACEHOLDER_A" + input[1] + input.Substring(0, input.Length - 2) + "4");
        string sha1mid = GetSHA1(input.Substring(0, input.Length - 4) + "SALT_PLACEHOLDER_B" + input[3] + input[3] + "SALT_PLACEHOLDER_C");
        string sha256end = GetSHA256("p" + input.Substring(input.Length - 2) + input.Substring(input.Length - 2) + "SALT_PLACEHOLDER_D");
        // md5last hashes the 40-character SHA-1 hex text rather than raw bytes, and its 32 hex
        // digits come from that string.
        string md5last = GetMD5(GetSHA1(input[2] + input.Substring(0, input.Length - 3) + input.Substring(input.Length - 2) + "SALT_PLACEHOLDER_E" + input.Substring(1, input.Length - 2)));

        //  C5 A14 B2 e15 B4 C22 A23 A26 A1          B15 e22 C30 B7  B21 A15 E31 C10 B21 A6  A12      C7  C31 B5  


        StringBuilder sb = new StringBuilder();
        // Every index stays inside its digest: MD5 hex has 32 characters (0 to 31), SHA-1 has 40
        // and SHA-256 has 64.
        sb.Append(sha256end[5]);
        sb.Append(md5first[14]);
        sb.Append(sha1mid[2]);
        sb.Append(md5last[15]);
        sb.Append(sha1mid[4]);
        sb.Append(sha256end[22]);
        sb.Append(md5first[23]);
        sb.Append(md5first[26]);
        sb.Append(md5first[1]);

        sb.Append(sha1mid[15]);
        sb.Append(md5last[22]);
        sb.Append(sha256end[30]);
        sb.Append(sha1mid[7]);
        sb.Append(sha1mid[21]);
        sb.Append(md5first[15]);
        sb.Append(md5last[31]);
        sb.Append(sha256end[10]);
        sb.Append(sha1mid[21]);
        sb.Append(md5first[6]);

        sb.Append(md5first[12]);
        sb.Append(sha256end[7]);
        sb.Append(sha256end[31]);
        sb.Append(sha1mid[5]);

        return sb.ToString();
    }

    private static string GetMD5(string input)
    {
        // Uses ASCII where the SHA helpers use UTF-8, so here any non-ASCII character becomes '?'
        // before hashing.
        var hash = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(input));
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < hash.Length; i++)
        {
            // X2 writes each byte as two uppercase hex digits, so 0x0A becomes 0A.
            sb.Append(hash[i].ToString("X2"));
        }

        return sb.ToString();
    }

    private static string GetSHA1(string input)
    {
        using (var SHA1 = new SHA1Managed())
        {
            var hash = SHA1.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }
    }

    private static string GetSHA256(string input)
    {
        using (var SHA256 = new SHA256Managed())
        {
            var hash = SHA256.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();

            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
