/// <summary>
/// Encrypts and decrypts one segment at a time in cipher feedback style. Each call runs the cipher
/// in gfl over the whole register gfm to make a keystream and XORs its first gfn bytes with the
/// input. It then shifts the register left by gfn bytes and appends that segment's ciphertext. Both
/// directions must process segments in the same order so their registers stay in step.
/// </summary>
internal sealed class FeedbackTransform : oi {
    private readonly byte[] keyStream;



    public FeedbackTransform(byte[] initialVector)
        : base(initialVector)
    {
        // Scratch buffer for the cipher's output over the register; it is sized to the initial
        // vector and overwritten on every call.
        this.keyStream = new byte[initialVector.Length];
    }



    public override int EncryptBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        if (input.Length - inputOffset < this.gfn)
        {
            throw new System.ArgumentException(StringLookup.cqu(-1873706748));
        }

        if (output.Length - outputOffset < this.gfn)
        {
            throw new System.ArgumentException(StringLookup.cqu(-1873706709));
        }

        // Only segments of exactly gfn bytes are accepted; a partial segment throws instead of
        // being padded.
        if (count != this.gfn)
        {
            throw new System.ArgumentException(string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                StringLookup.cqu(-1873706545),
                new object[]
                    {
                        this.gfn
                    }));
        }

        // Only the first gfn bytes of this keystream are used; the rest are discarded.
        this.gfl.EncryptBlock(this.gfm, 0, this.gfm.Length, this.keyStream, 0);

        for (int i = 0; i < this.gfn; i++)
        {
            output[outputOffset + i] = (byte)(this.keyStream[i] ^ input[inputOffset + i]);
        }

        // Drops the oldest gfn bytes. With a 16-byte register and gfn 8, bytes 8..15 move to 0..7,
        // and the new ciphertext then fills 8..15.
        System.Buffer.BlockCopy(this.gfm, this.gfn, this.gfm, 0, this.gfm.Length - this.gfn);
        System.Buffer.BlockCopy(output, outputOffset, this.gfm, this.gfm.Length - this.gfn, this.gfn);

        return this.gfn;
    }



    public override int DecryptBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        if (input.Length - inputOffset < this.gfn)
        {
            throw new System.ArgumentException(StringLookup.cqu(-1873706748));
        }

        if (output.Length - outputOffset < this.gfn)
        {
            throw new System.ArgumentException(StringLookup.cqu(-1873706709));
        }

        if (count != this.gfn)
        {
            throw new System.ArgumentException(string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                StringLookup.cqu(-1873706545),
                new object[]
                    {
                        this.gfn
                    }));
        }

        // Decryption also encrypts the register, because the keystream depends only on earlier
        // ciphertext.
        this.gfl.EncryptBlock(this.gfm, 0, this.gfm.Length, this.keyStream, 0);

        System.Buffer.BlockCopy(this.gfm, this.gfn, this.gfm, 0, this.gfm.Length - this.gfn);
        // The register takes the incoming ciphertext before the XOR. keyStream already holds this
        // step's bytes, so this order gives the same register as EncryptBlock.
        System.Buffer.BlockCopy(input, inputOffset, this.gfm, this.gfm.Length - this.gfn, this.gfn);

        for (int i = 0; i < this.gfn; i++)
        {
            output[outputOffset + i] = (byte)(this.keyStream[i] ^ input[inputOffset + i]);
        }

        return this.gfn;
    }
}
