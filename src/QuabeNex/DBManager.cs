using System;
using System.Collections.Generic;

using TaldaRix;

namespace QuabeNex
{

	public class DBManager
	{

		// AES-256 key for encrypted tables: exactly 32 ASCII characters, so 32 bytes in UTF-8.
		private const string ENCRYPT_KEY = "HaneulSup.QzAjae#Quiz!Db2016@Key";
		// XOR key for EncryptType.INT values kept in memory.
		private const int MEMORY_INT_ENCRYPT_KEY = 0x2A5C3E91;

		private static DBManager _instance = null;

		public Dictionary<string, DBTable> tables {get; private set;}

		private string _checkKey;
		private List<SyncData> _syncList;

		private class SyncData
		{
			public string tableName;
			public string api;
			public TaldaRix.JSONValue param;
			public GraphDog.GraphDogDelegate callback;
			public bool withCommits;
		}

		public DBManager()
		{
			tables = new Dictionary<string, DBTable>();
			_checkKey = string.Empty;
			_syncList = new List<SyncData>();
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

		/// <summary>
		/// Creates a named table and registers it, replacing a table already registered under that name.
		/// </summary>
		public static DBTable createTable(string tName)
		{
			DBTable newTable = new DBTable();
			newTable.setName(tName);
			instance.tables[tName] = newTable;
			return newTable;
		}

		/// <summary>
		/// Returns null when no table has that name.
		/// </summary>
		public static DBTable getTable(string tName)
		{
			DBTable retTable;
			if (instance.tables.TryGetValue(tName, out retTable))
			{
				return retTable;
			}
			return null;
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
		/// Queues one api call for the next syncServer. The param is copied; with tWithCommits the
		/// table's current commitList goes along under "commits".
		/// </summary>
		public static void addSyncServer(string tTableName, string tApi, TaldaRix.JSONValue tParam, GraphDog.GraphDogDelegate tCallback, bool tWithCommits)
		{
			TaldaRix.JSONValue sendParam;
			if (tParam == null)
			{
				sendParam = new TaldaRix.JSONValue(JSONValueType.Dict);
			}
			else
			{
				sendParam = tParam.copy();
			}

			if (tWithCommits)
			{
				DBTable table = getTable(tTableName);
				if (table != null)
				{
					sendParam["commits"] = table.commitList.copy();
				}
			}

			SyncData newSync = new SyncData();
			newSync.tableName = tTableName;
			newSync.api = tApi;
			newSync.param = sendParam;
			newSync.callback = tCallback;
			newSync.withCommits = tWithCommits;
			instance._syncList.Add(newSync);
		}

		/// <summary>
		/// Sends everything queued as one command set and empties the queue. A successful reply to an
		/// item that carried commits discards that table's commits.
		/// </summary>
		public static void syncServer()
		{
			if (instance._syncList.Count == 0)
			{
				return;
			}

			List<SyncData> sendList = new List<SyncData>(instance._syncList);
			instance._syncList.Clear();

			GraphDog.CommandsInfo cInfo = new GraphDog.CommandsInfo();
			foreach (SyncData sync in sendList)
			{
				SyncData tSync = sync;
				cInfo.AddCommand(new GraphDog.CommandParam(tSync.api, tSync.param, delegate(TaldaRix.JSONValue tResult)
				{
					if (tSync.withCommits && tResult != null && GraphDog.isSuccess(tResult))
					{
						DBTable table = getTable(tSync.tableName);
						if (table != null)
						{
							table.discard();
						}
					}

					if (tSync.callback != null)
					{
						return tSync.callback(tResult);
					}
					return true;
				}));
			}

			GraphDog.Instance.command(cInfo);
		}

	}
}
