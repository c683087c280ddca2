/*
 * Two roles, CLIENT = 0 and SERVER = 1.
 */
namespace CalsaRix
{
    public enum CS
    {
        CLIENT,
        SERVER,
    }
}
