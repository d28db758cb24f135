using System;
using System.Net.Sockets;
using Wing;

/// <summary>
/// Wing example: connects to a game server (any line listener, e.g. netcat), logs in as a guest,
/// sends one RPC, then saves the player's key and loads it back.
/// Usage: dotnet run --project wing -- ADDRESS PORT
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int port;
		if (args.Length != 2 || !int.TryParse(args[1], out port))
		{
			Console.Error.WriteLine("usage: WingExample ADDRESS PORT");
			return 2;
		}

		try
		{
			Wing.Wing.Connect(args[0], port);
		}
		catch (SocketException e)
		{
			Console.Error.WriteLine("cannot connect to " + args[0] + ":" + port + ": " + e.Message);
			return 1;
		}
		Wing.Wing.player.Login("", "");
		Wing.Wing.RPC("hello", "world", "from the example");

		WingKey key = new WingKey();
		key.userId = Wing.Wing.player.PlayerId;
		string saved = key.GenerateKeyForSave();
		WingKey loaded = new WingKey();
		bool reloaded = loaded.LoadKey(saved) && loaded.userId == key.userId;

		Console.WriteLine("key reloaded: " + reloaded);
		Console.WriteLine("player: " + Wing.Wing.player.Name);
		return reloaded ? 0 : 1;
	}
}
