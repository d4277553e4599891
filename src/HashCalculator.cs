/*
 * Pairs a required aas source with a hash algorithm taken from wg.jfl(), and disposes that
 * algorithm once through Dispose, while the finalizer path releases nothing.
 */
using System;
using System.Security.Cryptography;

internal sealed class HashCalculator : ir, IDisposable
{
	private HashAlgorithm hashAlgorithm;

	private readonly aas source;

	private bool disposed;

	public HashCalculator(aas source)
	{
		if (source == null)
		{
			throw new ArgumentNullException("\u0004\u001a`>");
		}
		this.source = source;
		hashAlgorithm = wg.jfl();
	}

	public void Dispose()
	{
		ReleaseResources(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected void ReleaseResources(bool disposing)
	{
		if (!disposed)
		{
			// Only the Dispose path disposes and nulls the algorithm and sets disposed, so later
			// calls do nothing.
			if (disposing)
			{
				hashAlgorithm?.Dispose();
				hashAlgorithm = null;
				disposed = true;
			}
		}
	}

	~HashCalculator()
	{
		ReleaseResources(disposing: false);
	}
}
