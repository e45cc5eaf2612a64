using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	/// <summary>
	/// The creatable card: `new Card()` makes the class named in CoClass. The COM server can't be
	/// had here, so that is the managed stand-in HotelReaderCard (stubs/HotelReader).
	/// </summary>
	[ComImport]
	[Guid("DD12983A-0C1C-474E-9CDA-17A805DCA76D")]
	[CoClass(typeof(HotelReaderCard))]
	public interface Card : ICard, _ICardEvents_Event
	{
	}
}
