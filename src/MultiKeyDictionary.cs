using System.Collections.Generic;
using UnityEngine;

// Multiple key dictionary is a Dictionary whose value is Dictionary<T2,T3>,
// you can access inner Dictionary through its first key.
// The second argument in ContainsKey() is the second key.

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			// Reading a missing first key stores a new empty inner dictionary, so this never
			// returns null, and reads grow the outer dictionary.
			if (base.ContainsKey(key) == false)
			{
				base.Add(key, new Dictionary<T2, T3>());
			}

			Dictionary<T2, T3> dic;
			base.TryGetValue(key, out dic);

			return dic;
		}
	}

	/// <summary>
	/// Unlike the indexer, this never adds entries; a missing first key returns false.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> dic;
		base.TryGetValue(key1, out dic);

		if (dic == null)
		{
			return false;
		}

		return dic.ContainsKey(key2);
	}
}
