using System;
using System.Collections.Generic;

using TaldaRix;

namespace QuabeNex
{

	public class DBManager
	{

		// AES-256 key of the encrypted tables: 32 characters, 32 bytes.
		private const string ENCRYPT_KEY = "AjaeQuiz.LocalSave#Tables!2016@K";
		// XOR key of EncryptType.INT values.
		private const int MEMORY_INT_ENCRYPT_KEY = 0x2A5C3E91;

		private static DBManager _instance = null;

		public Dictionary<string, DBTable> tables {get; private set;}

		private string _checkKey = string.Empty;
		private GraphDog.CommandsInfo _syncCommands = new GraphDog.CommandsInfo();

		public DBManager()
		{
			tables = new Dictionary<string, DBTable>();
		}

		public static DBManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new DBManager();
				}
				return _instance;
			}
		}

		public static DBTable createTable(string tName)
		{
			DBTable newTable = new DBTable();
			newTable.setName(tName);
			instance.tables[tName] = newTable;
			return newTable;
		}

		public static DBTable getTable(string tName)
		{
			DBTable retTable = null;
			instance.tables.TryGetValue(tName, out retTable);
			return retTable;
		}

		public static void setCheckKey(string tCheckKey)
		{
			instance._checkKey = tCheckKey;
		}

		public static string getCheckKey()
		{
			return instance._checkKey;
		}

		public static string getEncryptKey()
		{
			return ENCRYPT_KEY;
		}

		public static int getMemoryIntEncryptKey()
		{
			return MEMORY_INT_ENCRYPT_KEY;
		}

		/// <summary>
		/// Queues one command for the next syncServer; with tWithCommits its param carries the table's commitList under "commits".
		/// </summary>
		public static void addSyncServer(string tTableName, string tApi, TaldaRix.JSONValue tParam, GraphDog.GraphDogDelegate tCallback, bool tWithCommits)
		{
			TaldaRix.JSONValue sendParam = (tParam == null) ? new TaldaRix.JSONValue(JSONValueType.Dict) : tParam.copy();
			if (tWithCommits)
			{
				sendParam["commits"] = getTable(tTableName).commitList;
			}
			DBTable table = getTable(tTableName);
			instance._syncCommands.AddCommand(new GraphDog.CommandParam(tApi, sendParam, delegate(TaldaRix.JSONValue tResult)
			{
				// On success the table's commits are discarded.
				if (tWithCommits && GraphDog.isSuccess(tResult))
				{
					table.discard();
				}
				return tCallback == null || tCallback(tResult);
			}));
		}

		/// <summary>
		/// Sends the queued commands through GraphDog as one request.
		/// </summary>
		public static void syncServer()
		{
			GraphDog.CommandsInfo cInfo = instance._syncCommands;
			instance._syncCommands = new GraphDog.CommandsInfo();
			GraphDog.Instance.command(cInfo);
		}

	}
}
