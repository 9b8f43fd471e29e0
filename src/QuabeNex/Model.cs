/*
 * Base for models whose registered columns load from JSON. SetByJson updates only the columns
 * named in the dict and leaves the others unchanged.
 */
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

		public void SetByJson(TaldaRix.JSONValue tDict)
		{
			foreach (KeyValuePair<string, IVariable> pair in _managedColumns)
			{
				if (tDict.hasKey(pair.Key))
				{
					pair.Value.SetByJson(tDict[pair.Key]);
				}
			}
		}

	}
}
