/*
 * Repeats CCardType's names and values, 1 to 15, so a value cast between the two keeps its name.
 */
namespace HOTELREADERLib
{
	public enum __MIDL___MIDL_itf_HotelReader_0000_0002
	{
		AuthCard = 1,
		ClockCard,
		DataCard,
		SetCard,
		DiableCard,
		CheckoutCard,
		EmergencyCard,
		ControlCard,
		BuildingCard,
		FloorCard,
		GuestCard,
		CleaningCard,
		MaintainCard,
		MeetingCard,
		MechanicalKey
	}
}
