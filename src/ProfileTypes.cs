/*
 * The types that ChunkList and ProfileSettings (src/FirmwareUpdater.cs) hold and mark.
 */
using System;

internal sealed class Profile
{
}

internal sealed class Policy
{
}

internal sealed class Chunk<T>
{
}

[AttributeUsage(AttributeTargets.Method)]
internal sealed class TagAttribute : Attribute
{
}
