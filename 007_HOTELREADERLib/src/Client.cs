namespace HOTELREADERLib
{
	/// <summary>
	/// One entry of Clients; the code reads none of its members.
	/// </summary>
	public interface Client
	{
	}
}
