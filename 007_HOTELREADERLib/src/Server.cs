namespace HOTELREADERLib
{
	/// <summary>
	/// One entry of Servers; the code reads none of its members.
	/// </summary>
	public interface Server
	{
	}
}
