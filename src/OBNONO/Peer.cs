using System;
using System.Net.Sockets;
using System.Text;

namespace OBNONO
{
	/// <summary>
	/// A TCP connection to the game server: each text sent goes out as one UTF-8 line.
	/// </summary>
	public class Peer
	{
		TcpClient client;

		public void Connect(string address, int port)
		{
			if (client != null)
			{
				client.Close();
			}
			client = new TcpClient();
			client.Connect(address, port);
		}

		public void Send(string text)
		{
			if (client == null || !client.Connected)
			{
				throw new InvalidOperationException("The peer is not connected.");
			}
			byte[] line = Encoding.UTF8.GetBytes(text + "\n");
			NetworkStream stream = client.GetStream();
			stream.Write(line, 0, line.Length);
			stream.Flush();
		}
	}
}
