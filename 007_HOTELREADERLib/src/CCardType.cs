/*
 * Lists card kinds numbered from 1, so AuthCard is 1 and MechanicalKey is 15.
 */
namespace HOTELREADERLib
{
	public enum CCardType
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
