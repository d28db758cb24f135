/*
 * Tests for the Wing client, which keeps its connection and player as static state on Wing.Wing,
 * so the RPC test has to call Connect and Login before it sends. An RPC sent to a loopback
 * listener must arrive as one line: "RPC " followed by JSON holding cmd, sender and args. Keys and
 * purchases must come back unchanged from their saved text, and altered, foreign or junk text must
 * fail to load. The remaining tests cover guest names taken from the device, ISO week starts and
 * base-26 letters.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OBNONO.Security;
using OBNONO.Utility;
using Wing;
using Xunit;

public class WingTests
{
	[Fact]
	public void RpcReachesTheServerAsOneJsonLine()
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
		// connecting.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			Wing.Wing.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			// Logging in first sets PlayerId, which the server expects to see as the JSON sender.
			Wing.Wing.player.Login("", "");
			Wing.Wing.RPC("hello", "a", "b c");
			using (TcpClient server = listener.AcceptTcpClient())
			{
				// The timeout stops ReadLine from hanging the test if no line ever arrives.
				server.ReceiveTimeout = 5000;
				StreamReader reader = new StreamReader(server.GetStream(), Encoding.UTF8);
				string line = reader.ReadLine();
				Assert.StartsWith("RPC {", line);
				// Skips the four characters of "RPC " so that only the JSON remains.
				JObject json = JObject.Parse(line.Substring(4));
				Assert.Equal("hello", (string)json["cmd"]);
				Assert.NotEmpty(Wing.Wing.player.PlayerId);
				Assert.Equal(Wing.Wing.player.PlayerId, (string)json["sender"]);
				Assert.Equal(new[] { "a", "b c" }, json["args"].ToObject<string[]>());
			}
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void KeyAndPurchaseSurviveSaveAndLoad()
	{
		DateTime time = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
		WingKey key = new WingKey { userId = "player-1", email = "a@example.org", sessionId = "s1", createDeviceId = "d1", currentDeviceId = "d2", clientVersion = "1.0", dateTime = time };
		string saved = key.GenerateKeyForSave();
		Assert.DoesNotContain("player-1", saved);
		// Two saves of the same key must differ, so the saved text is not a fixed encoding of the
		// fields.
		Assert.NotEqual(saved, key.GenerateKeyForSave());
		WingKey loadedKey = new WingKey();
		Assert.True(loadedKey.LoadKey(saved));
		// Comparing the serialized JSON checks every serialized field at once.
		Assert.Equal(JsonConvert.SerializeObject(key), JsonConvert.SerializeObject(loadedKey));

		WingPurchase purchase = new WingPurchase { currentDeviceId = "d2", sessionId = "s1", dateTime = time };
		WingPurchase loadedPurchase = new WingPurchase();
		Assert.True(loadedPurchase.LoadHashedMessage(purchase.GenerateHashedMessage()));
		Assert.Equal(("d2", "s1", time), (loadedPurchase.currentDeviceId, loadedPurchase.sessionId, loadedPurchase.dateTime));
	}

	[Fact]
	public void BrokenOrForeignTextFailsToLoad()
	{
		string foreign = Crypto.EncryptStringAES(JsonConvert.SerializeObject(new WingPurchase()), "another secret");
		string saved = new WingKey().GenerateKeyForSave();
		// Swaps one character for a different letter, giving text that is almost valid.
		string tampered = saved.Substring(0, 40) + (saved[40] == 'A' ? 'B' : 'A') + saved.Substring(41);
		foreach (string text in new[] { foreign, tampered, "not a key", "" })
		{
			Assert.False(new WingKey().LoadKey(text));
			Assert.False(new WingPurchase().LoadHashedMessage(text));
		}
		// Decrypting with the wrong password throws, while LoadKey and LoadHashedMessage return
		// false for the same text.
		Assert.ThrowsAny<CryptographicException>(() => Crypto.DecryptStringAES(foreign, "secret"));
	}

	[Fact]
	public void LoginGivesAGuestNameFromTheDevice()
	{
		WingPlayer player = new WingPlayer();
		player.Login("", "");
		// A hash code can be negative, hence the optional minus sign in the pattern below.
		Assert.Equal("GUEST_" + BaseConverter.ToBase26(UnityEngine.SystemInfo.deviceUniqueIdentifier.GetHashCode()), player.Name);
		Assert.Matches("^GUEST_-?[A-Z]+$", player.Name);
		Assert.Equal(UnityEngine.SystemInfo.deviceUniqueIdentifier, player.PlayerId);
	}

	[Fact]
	public void FirstDateOfAnIsoWeekIsItsMonday()
	{
		// 2021 starts on a Friday (its week 1 starts after it), 2026 on a Thursday (before it).
		Assert.Equal(new DateTime(2021, 1, 4), WingUtility.FirstDateOfWeekISO8601(2021, 1));
		Assert.Equal(new DateTime(2025, 12, 29), WingUtility.FirstDateOfWeekISO8601(2026, 1));
	}

	[Fact]
	public void ToBase26WritesLettersAndSign()
	{
		Assert.Equal("A", BaseConverter.ToBase26(0));
		Assert.Equal("Z", BaseConverter.ToBase26(25));
		Assert.Equal("BA", BaseConverter.ToBase26(26));
		// 27 = 1·26 + 1 gives "BB", and the sign is written in front.
		Assert.Equal("-BB", BaseConverter.ToBase26(-27));
		// long.MinValue cannot be negated within a long, so this checks the extreme value
		// directly.
		Assert.Equal("-DSQYOMTLWMKGII", BaseConverter.ToBase26(long.MinValue));
	}
}
