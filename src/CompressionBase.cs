/*
 * Base for OutboundChannel types with abstract Deflate and Inflate over buffer ranges; the
 * constructor requires a key array that subclasses read back through GetData.
 */
using System;

internal abstract class CompressionBase : OutboundChannel
{
  private byte[] data;

  public abstract int Deflate(byte[] _clear, int _index, int _count, byte[] _cipher, int _blockOffset);

  public abstract int Inflate(byte[] _cipher, int _index, int _count, byte[] _clear, int _blockOffset);

  protected CompressionBase(byte[] key)
  {
    if (key == null)
      throw new ArgumentNullException(StringLookup.cqu(-1873706247));
    // The array reference itself is kept, so changes the caller makes to it later show through
    // GetData.
    this.SetData(key);
  }

  protected byte[] GetData()
  {
    return this.data;
  }

  private void SetData(byte[] value)
  {
    this.data = value;
  }
}
