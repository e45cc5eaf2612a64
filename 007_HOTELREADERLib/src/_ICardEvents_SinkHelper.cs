/*
 * Receives ReadProgress callbacks from the card object and forwards each to the stored delegate,
 * dropping it when none is set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HOTELREADERLib
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _ICardEvents_SinkHelper : _ICardEvents
	{
		public _ICardEvents_ReadProgressEventHandler m_ReadProgressDelegate;

		public int m_dwCookie;

		public void ReadProgress(int a)
		{
			if (m_ReadProgressDelegate != null)
			{
				m_ReadProgressDelegate(a);
				return;
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly creates sinks.
		/// </summary>
		internal _ICardEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ReadProgressDelegate = null;
		}
	}
}
