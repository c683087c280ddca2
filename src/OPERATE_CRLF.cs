/*
 * Yes/no switch: NO = 0, YES = 1.
 */
namespace CalsaRix
{
	public enum OPERATE_CRLF
	{
		NO,
		YES,
	}
}
