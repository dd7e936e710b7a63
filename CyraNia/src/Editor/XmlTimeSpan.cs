/*
 * Wraps a TimeSpan so that it is written as XML text holding a whole count of milliseconds, with
 * implicit conversions to and from TimeSpan and nullable TimeSpan.
 */
using System;

namespace CyraNia.Editor
{
	public class XmlTimeSpan
	{
		private TimeSpan		m_value		= TimeSpan.Zero;
		private const long TICKS_PER_MS	= TimeSpan.TicksPerMillisecond;

		public XmlTimeSpan( )
		{
		}

		public XmlTimeSpan( TimeSpan source )
		{
			m_value = source;
		}

		[System.Xml.Serialization.XmlText]
		public long Milliseconds
		{
			get
			{
				// Integer division drops sub-millisecond ticks: 15,000 ticks (1.5 ms) gives 1.
				return m_value.Ticks / TICKS_PER_MS;
			}
			set
			{
				m_value = new TimeSpan(value * TICKS_PER_MS);
			}
		}
	
		public static implicit operator TimeSpan? ( XmlTimeSpan o )
		{
			return o == null ? (TimeSpan?)null : o.m_value;
		}

		public static implicit operator XmlTimeSpan( TimeSpan? o )
		{
			return o.HasValue ? new XmlTimeSpan(o.Value) : null;
		}

		public static implicit operator TimeSpan( XmlTimeSpan o )
		{
			return o == null ? TimeSpan.Zero : o.m_value;
		}
	
		public static implicit operator XmlTimeSpan( TimeSpan o )
		{
			// A zero TimeSpan becomes null, and a null converts back to TimeSpan.Zero, so zero
			// round-trips.
			return o == default(TimeSpan) ? null : new XmlTimeSpan(o);
		}
	}
}
