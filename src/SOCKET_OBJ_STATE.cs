/*
 * Socket connection states. IDLE is 0, the default value.
 */
using System.Net.Sockets;
using System.Windows.Forms;


namespace CalsaRix
{
    public enum SOCKET_OBJ_STATE
	{
		IDLE,
		CONNECT,
		DISCONNECT,
		ERROR,
	}
}
