/*
 * The machine code shown on the licence page and the byte and hex conversions the activation uses.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

internal static class CryptoUtil
{
    private static byte[] MachineBytes()
    {
        using (SHA1 sha = SHA1.Create())
        {
            return sha.ComputeHash(Encoding.UTF8.GetBytes(AppPaths.GetMachineId()));
        }
    }

    /// <summary>
    /// The machine code: 16 hex digits derived from the machine id.
    /// </summary>
    public static string hew()
    {
        return AppPaths.ToHex(MachineBytes().Take(8).ToArray());
    }

    /// <summary>
    /// The machine's 8-byte key as 16 hex digits.
    /// </summary>
    public static string hey()
    {
        return AppPaths.ToHex(MachineBytes().Skip(8).Take(8).ToArray());
    }

    /// <summary>
    /// A hex property code, unmasked with the machine's bytes.
    /// </summary>
    public static byte[] hfa(string propertyCode)
    {
        byte[] machine = MachineBytes();
        return hfb(propertyCode).Select((b, i) => (byte)(b ^ machine[i % machine.Length])).ToArray();
    }

    public static byte[] hfb(string hex)
    {
        return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
    }
}
