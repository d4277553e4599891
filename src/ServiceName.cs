/// <summary>
/// default(ServiceName) is UserAuthentication, because that member is 0.
/// </summary>
enum ServiceName
{
	UserAuthentication = 0,
	Connection = 1
};
