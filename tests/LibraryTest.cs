/*
 * Runs GraphDog, DB table sync, the Graph type and JSONValue through the same calls the game
 * makes. GraphDog.Instance is one shared object, so HandIn puts this test's member model,
 * connector and key on it and clears hooks before each case. The Connector decrypts each packet
 * with the same key, keeps it in Sent and answers at once with Reply, so callbacks have run by the
 * time command returns. Batches key each command by a three-digit index with "a" as the action and
 * "p" as its parameters.
 */
using System;
using System.Linq;
using QuabeNex;
using TaldaRix;
using Xunit;

/// <summary>The libraries as their callers use them: GraphDog with the caller's model and connector, DB sync, Graph, JSONValue.</summary>
public class LibraryTest : PlayTest
{
	/// <summary>
	/// The same key is used by GraphDog and by Connector, so the connector can decrypt what
	/// GraphDog encrypts and encrypt what it answers.
	/// </summary>
	const string Key = "test-secret-key!";

	class Member : IGraphDogModel
	{
		public string id = "", token = "";
		public void clearData() { id = token = ""; }
		public string getMemberID() { return id; }
		public string getLoginToken() { return token; }
		public void setLoginToken(string t) { token = t; }
		public void setMemberID(string t) { id = t; }
	}

	/// <summary>Reads the encrypted packet and answers with the encrypted reply, or with nothing when Reply is null.</summary>
	class Connector : IGraphDogNetworkConnector
	{
		public JSONValue Sent;
		public string Reply;
		/// <summary>
		/// onCommandID runs before the packet is read. A null Reply becomes an empty string, which
		/// GraphDog reports as GDCHECKNETWORK.
		/// </summary>
		public void requestCommand(string data, int cmdNo, string gameID, string gameVersion, string url, GraphDog.CommandIDDelegate onCommandID, GraphDog.RequestCallback onResult)
		{
			onCommandID("cmd" + cmdNo);
			Sent = JSONValue.Parse(GraphDog.AESDecrypt128(data, Key));
			onResult(Reply == null ? "" : GraphDog.AESEncrypt128(Reply, Key), "cmd" + cmdNo, cmdNo);
		}
	}

	static Connector HandIn(Member member, string reply)
	{
		var connector = new Connector { Reply = reply };
		GraphDog.Instance.setModel(member);
		GraphDog.Instance.setNetworkConnector(connector);
		GraphDog.Instance.secretKey = Key;
		// Hooks from an earlier case would answer commands without the connector, so they are
		// cleared here.
		GraphDog.Instance.clearHook();
		return connector;
	}

	[Fact]
	public void CommandsReachTheCallbacksDecryptedAndJoinAndLoginStoreTheirIds()
	{
		var member = new Member();
		// The reply uses the same indices as the three commands. Entry 000 gives join its token
		// and member ID, and entry 001 gives login a device ID.
		var connector = HandIn(member, "{\"000\":{\"result\":{\"code\":1},\"loginToken\":\"tok5\",\"data\":{\"memberID\":\"77\"}},"
			+ "\"001\":{\"result\":{\"code\":1},\"data\":{\"deviceID\":\"dev9\"}},\"002\":{\"result\":{\"code\":1},\"data\":{\"coin\":5}}}");
		var info = new GraphDog.CommandsInfo();
		JSONValue got = null;
		bool allDone = false;
		info.AddCommand(new GraphDog.CommandParam("join", JSONValue.Param("nick", "아재"), null));
		info.AddCommand(new GraphDog.CommandParam("login", JSONValue.Param("nick", "아재"), null));
		info.AddCommand(new GraphDog.CommandParam("getuserdata", JSONValue.Param("memberID", "77"), r => { got = r; return true; }));
		// Runs once the whole batch has answered. IsSuccess is true here because all three result
		// codes are 1.
		info.setResultFunc(c => allDone = c.IsSuccess);
		GraphDog.Instance.command(info);

		Assert.Equal("아재", connector.Sent["000"]["p"]["nick"].AsString);
		Assert.Equal("getuserdata", connector.Sent["002"]["a"].AsString);
		Assert.Equal(5, got["data"]["coin"].AsInt);
		Assert.True(allDone);
		Assert.Equal("77", member.id);
		Assert.Equal("tok5", member.token);

		// A single command is not wrapped in an index. Its top level carries the member ID stored
		// from join and the device ID stored from login.
		GraphDog.Instance.command("getuserdata", new JSONValue(JSONValueType.Dict), null);
		Assert.Equal("77", connector.Sent["memberID"].AsString);
		Assert.Equal("dev9", connector.Sent["deviceID"].AsString);
	}

	[Fact]
	public void EmptyReplyGivesTheNetworkErrorAndAHookAnswersWithoutTheConnector()
	{
		var connector = HandIn(new Member(), null);
		JSONValue got = null;
		GraphDog.Instance.command("getuserdata", JSONValue.Param("memberID", "1"), r => { got = r; return true; });
		Assert.Equal((int)GraphDog.GDRESULT.GDCHECKNETWORK, got["result"]["code"].AsInt);

		connector.Sent = null;
		bool? returned = null;
		// The first delegate builds the answer from the parameters. The second receives what the
		// command's own callback returned, which is false in the next call.
		GraphDog.Instance.addHook("getuserdata", p => GraphDog.makeResultJSONValue(), r => returned = r);
		GraphDog.Instance.command("getuserdata", JSONValue.Param("memberID", "1"), r => { got = r; return false; });
		// Sent was cleared beforehand, so a null here shows the hook answered and the connector
		// was never called.
		Assert.Null(connector.Sent);
		Assert.True(GraphDog.isSuccess(got));
		Assert.False(returned);

		// A batch with an unhooked command still goes to the connector.
		GraphDog.Instance.addHook("getuserdata", p => GraphDog.makeResultJSONValue(), r => returned = r);
		var batch = new GraphDog.CommandsInfo();
		JSONValue other = null;
		batch.AddCommand(new GraphDog.CommandParam("getuserdata", JSONValue.Param("memberID", "1"), r => true));
		batch.AddCommand(new GraphDog.CommandParam("writelog", JSONValue.Param("log", "x"), r => { other = r; return true; }));
		GraphDog.Instance.command(batch);
		// writelog keeps index 001 even though the hooked command at 000 does not need the server.
		Assert.Equal("writelog", connector.Sent["001"]["a"].AsString);
		// Reply is still null from HandIn, so writelog gets the network error code.
		Assert.Equal((int)GraphDog.GDRESULT.GDCHECKNETWORK, other["result"]["code"].AsInt);
	}

	[Fact]
	public void TableSyncSendsItsCommitsAndCallsBack()
	{
		var connector = HandIn(new Member(), "{\"000\":{\"result\":{\"code\":1}}}");
		DBTable table = DBManager.createTable("syncTest");
		// The commit keeps its four arguments in order under "coin", so index 3 is "300".
		table.commitUpdate("key", "coin", "value", "300");
		table.commitInsert(JSONValue.Param("key", "gem", "value", "3"));
		JSONValue got = null;
		table.syncServer("updateuserdata", JSONValue.Param("memberID", "77"), r => { got = r; return true; });

		JSONValue sent = connector.Sent["000"];
		Assert.Equal("updateuserdata", sent["a"].AsString);
		Assert.Equal("77", sent["p"]["memberID"].AsString);
		Assert.Equal("300", sent["p"]["commits"]["update"]["coin"][0][3].AsString);
		Assert.Equal("gem", sent["p"]["commits"]["insert"][0]["key"].AsString);
		Assert.True(GraphDog.isSuccess(got));
		// A successful sync empties the pending commit list.
		Assert.Equal(0, table.commitList.Count);

		// A value once set is no longer empty: its default doesn't replace it.
		DBRow row = table.addRow();
		row["coin"].AsInt = 5;
		Assert.Equal(5, row["coin"].toInt(0));
	}

	[Fact]
	public void GraphRouteReachesEveryLinkedNode()
	{
		var graph = new DranoRo.GalsaTec.Graph<string>();
		graph.LinkNode("a", "b");
		graph.LinkNode("b", "c");
		graph.LinkNode("c", "a");
		graph.LinkNode("d", "e");
		graph.AddNode("f");
		graph.AddNodeRange(new[] { "g", "h" }.Select(n => n));
		graph.LinkNode("g", "h");
		// Linking c to a closes a cycle. The route holds the start node and every node reachable
		// from it, in an order the test does not fix, hence the sort.
		Assert.Equal(new[] { "a", "b", "c" }, graph.GetRoute("c").OrderBy(n => n));
		Assert.Equal(new[] { "f" }, graph.GetRoute("f"));
		// An unknown node gives null rather than an empty route.
		Assert.Null(graph.GetRoute("z"));
		Assert.Equal(new[] { "g", "h" }, graph.GetRoute("h").OrderBy(n => n));
	}

	[Fact]
	public void JsonParsesWritesAndMergesAsTheTablesUseIt()
	{
		JSONValue saved;
		// The string covers escaped quotes, a newline escape, a boolean, a decimal and null.
		Assert.True(JSONValue.TryParse("{\"version\":3, \"data\":[{\"no\":1, \"name\":\"말 \\\"해\\\"\\n\", \"on\":true, \"rate\":0.5, \"writer\":null}]}", out saved));
		Assert.Equal(3, saved["version"].AsInt);
		JSONValue row = saved["data"][0];
		Assert.Equal("말 \"해\"\n", row["name"].AsString);
		Assert.True(row["on"].AsBool);
		Assert.Equal(0.5, row["rate"].AsDouble);
		// Writing, parsing and writing again must give the same text.
		Assert.Equal(saved.ToJsonString(), JSONValue.Parse(saved.ToJsonString()).ToJsonString());
		Assert.False(JSONValue.TryParse("no brackets", out saved));
		Assert.False(JSONValue.TryParse("{\"open", out saved));

		// Large integers keep every digit; decimals read and write with a point in any culture.
		var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// de-DE uses a comma as its decimal separator, so culture-dependent number formatting
		// would write 0,5.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			// 9007199254740993 is 2^53 + 1, which a double cannot hold, so reading it through a
			// double would change the last digit.
			saved = JSONValue.Parse("{\"id\":9007199254740993, \"rate\":0.5}");
			Assert.Equal(9007199254740993L, saved["id"].AsLong);
			Assert.Equal(0.5, saved["rate"].AsDouble);
			Assert.Equal("{\"id\":9007199254740993, \"rate\":0.5}", saved.ToJsonString());
		}
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

		// An element appended after a removal comes last.
		JSONValue list = JSONValue.ParamArray("a", "b", "c");
		list.RemoveByIndex(0);
		list.Add(new JSONValue("d"));
		Assert.Equal("[ \"b\", \"c\", \"d\" ]", list.ToJsonString());

		// For a key in both dictionaries, the second dictionary's value wins.
		JSONValue merged = JSONValue.MergeDictionary(JSONValue.Param("a", "1", "b", "2"), JSONValue.Param("b", "3"));
		Assert.Equal("{\"a\":\"1\", \"b\":\"3\"}", merged.ToJsonString());
	}
}
