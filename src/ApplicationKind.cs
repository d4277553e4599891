/// <summary>
/// An uninitialized ApplicationKind reads as ConsoleApplication, because that member is 0.
/// </summary>
enum ApplicationKind
{
	ConsoleApplication = 0,
	WinFormsApplication = 1
};
