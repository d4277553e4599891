/// <summary>
/// ResolveProject maps a channel to a session handle.
/// </summary>
internal interface IProjectResolver
{
	SessionHandle ResolveProject(ChannelInfo channel);
	string[] GetReferences();
	string GetName();
}
