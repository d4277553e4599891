/*
 * Module-level attribute that records one integer version, allowed once per module and not
 * inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[CompilerFlag]
internal sealed class ModuleVersionAttribute : Attribute
{
	public readonly int Version;

	public ModuleVersionAttribute(int version)
	{
		this.Version = version;
	}
}
