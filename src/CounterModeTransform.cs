/*
 * Counter-mode block transform. Each call encrypts the counter gwn with gwm into a keystream
 * block, XORs that block with exactly gwo input bytes and then advances the counter. Decryption
 * repeats the same steps, because XOR with the same keystream undoes itself. Both directions must
 * therefore start from the same counter value and process blocks in the same order.
 */
using System;
using System.Globalization;

internal sealed class CounterModeTransform : SymmetricTransformBase
{
    /// <summary>
    /// Sized from the IV so that the counter can be encrypted into it as one block.
    /// </summary>
    private readonly byte[] keystream;

    public CounterModeTransform(byte[] iv)
        : base(iv)
    {
        keystream = new byte[iv.Length];
    }

    public override int EncryptBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        if (checked(input.Length - inputOffset) < gwo)
        {
            throw new ArgumentException(StringLookup.GetString(-1377219024));
        }
        if (checked(output.Length - outputOffset) < gwo)
        {
            throw new ArgumentException(StringLookup.GetString(-1377218985));
        }
        // Only whole blocks are accepted, so count must equal gwo exactly.
        if (count != gwo)
        {
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, StringLookup.GetString(-1377218997), gwo));
        }
        gwm.EncryptBlock(gwn, 0, gwn.Length, keystream, 0);
        for (int i = 0; i < gwo; i++)
        {
            output[outputOffset + i] = (byte)(keystream[i] ^ input[inputOffset + i]);
        }
        // Big-endian increment starting at the last byte. A byte that wraps to 0 carries into the
        // byte before it, so ...00 FF becomes ...01 00. If every byte wraps, the loop stops at
        // index -1.
        int index = gwn.Length;
        do
        {
            index--;
            if (index < 0)
            {
                break;
            }
            gwn[index] = (byte)(gwn[index] + 1);
        } while (gwn[index] == 0);
        return gwo;
    }

    public override int DecryptBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        if (checked(input.Length - inputOffset) < gwo)
        {
            throw new ArgumentException(StringLookup.GetString(-1377219024));
        }
        if (checked(output.Length - outputOffset) < gwo)
        {
            throw new ArgumentException(StringLookup.GetString(-1377218985));
        }
        if (count != gwo)
        {
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, StringLookup.GetString(-1377218997), gwo));
        }
        gwm.EncryptBlock(gwn, 0, gwn.Length, keystream, 0);
        for (int i = 0; i < gwo; i++)
        {
            output[outputOffset + i] = (byte)(keystream[i] ^ input[inputOffset + i]);
        }
        int index = gwn.Length;
        do
        {
            index--;
            if (index < 0)
            {
                break;
            }
            gwn[index] = (byte)(gwn[index] + 1);
        } while (gwn[index] == 0);
        return gwo;
    }
}
