/*
 * Four protocol choices numbered 0 to 3 in declared order.
 */
namespace CalsaRix
{
	public enum SSL_PROTOCOL
	{
		SSLV2,
		SSLV3,
		SSLV23,
		TLSV1,
	}
}
