/*
 * Repeats CLockType's names and values, 0 to 6, so casts between them keep names.
 */
namespace HOTELREADERLib
{
	public enum __MIDL___MIDL_itf_HotelReader_0000_0001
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
