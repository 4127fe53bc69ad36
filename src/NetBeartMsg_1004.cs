/*
 * Decodes the body of command 1004, the heartbeat reply, into sc_server_ms, one 8-byte unsigned
 * value that NetSocket passes to ReceHeartbeat.
 */
using Com.Net;
using System.IO;

public class NetBeartMsg_1004 {

	public ulong sc_server_ms;

	public NetBeartMsg_1004(NetData data) {
		Read(data.GetMemoryStream());
 	}
	
	public static int GetCode()
	{
		return 1004;
	}
	
    public void Read(MemoryStream msdata) {
		sc_server_ms = NetUtils.ReadULong(msdata);
	}

	public override string ToString() {
	    return "Cmd.C_1004 :  sc_server_ms = " + this.sc_server_ms;
    }


}
