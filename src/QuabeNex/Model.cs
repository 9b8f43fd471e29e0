using System.Collections.Generic;

using TaldaRix;
using QuabeNex.Variable;

namespace QuabeNex
{

	public class Model
	{

		private Dictionary<string, IVariable> _managedColumns = new Dictionary<string, IVariable>();

		protected void AddManagedColumn(string tName, IVariable tVariable)
		{
			_managedColumns[tName] = tVariable;
		}

		/// <summary>
		/// Sets each managed column's variable from the key of the same name in tDict. Columns the
		/// dict lacks keep their values.
		/// </summary>
		public void SetByJson(TaldaRix.JSONValue tDict)
		{
			if (tDict == null)
			{
				return;
			}

			tDict.stringToObject();
			foreach (KeyValuePair<string, IVariable> pair in _managedColumns)
			{
				if (tDict.hasKey(pair.Key))
				{
					pair.Value.SetByJson(tDict.AsDictionary[pair.Key]);
				}
			}
		}

	}
}
