/*
 * Lists lock kinds numbered from 0, so NO_LOCK is 0 and MAGNETIC_LOCK is 6.
 */
namespace HOTELREADERLib
{
	public enum CLockType
	{
		NO_LOCK,
		OIC_LOCK,
		CIC_LOCK,
		TEMIC_LOCK,
		MIFARE_LOCK,
		IBUTTON_LOCK,
		MAGNETIC_LOCK
	}
}
