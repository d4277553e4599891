/*
 * Supplies cg factories that all share one lazily created er cache, and opens an embedded resource
 * through cf.bbp once per thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class ResourceLoader
{
  private static er cache;
  [ThreadStatic]
  private static Stream resourceStream;

  /// <summary>
  /// Synchronized makes the null check and the creation one step, so concurrent first calls still
  /// end up sharing a single er.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public static cg CreateFactory()
  {
    if (ResourceLoader.cache == null)
      ResourceLoader.cache = new er();
    return new cg(ResourceLoader.cache);
  }

  public static string GetResourceName()
  {
    return StringLookup.cqu(-1873750724);
  }

  public static Stream GetResourceStream()
  {
    // The field is ThreadStatic, so each thread opens and keeps its own stream on its first call.
    if (ResourceLoader.resourceStream == null)
      // Placeholder for the 128-byte resource key.
      ResourceLoader.resourceStream = cf.bbp(typeof (ResourceLoader).Assembly.GetManifestResourceStream("360303b3107042d1b1acc972488f988e"), new byte[128], ResourceLoader.GetResourceName());
    return ResourceLoader.resourceStream;
  }
}
