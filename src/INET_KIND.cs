/*
 * Address family choice: V4 = 0, V6 = 1.
 */
namespace CalsaRix
{
    public enum INET_KIND
	{
		V4,								
		V6,								
	}
}
