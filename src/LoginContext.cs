/// <summary>
/// What a Facebook login is asked for.
/// </summary>
public enum LoginContext
{
	Compete,
}
