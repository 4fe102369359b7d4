// Stand-in for the NCMB mobile backend SDK and its server: the data store is kept in memory, one
// list of rows per class name. Queries filter, order and limit for real; answers come on the main
// thread on a later frame, as the SDK's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public NCMBException(string message) : base(message) {}
	}

	public class NCMBObject
	{
		internal static readonly Dictionary<string, List<Dictionary<string, object>>> store = new Dictionary<string, List<Dictionary<string, object>>>();

		readonly string class_name;
		Dictionary<string, object> row;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly Dictionary<string, double> increments = new Dictionary<string, double>();

		public NCMBObject(string class_name) { this.class_name = class_name; }

		internal NCMBObject(string class_name, Dictionary<string, object> row) : this(class_name) {
			this.row = row;
			foreach (var f in row) { fields[f.Key] = f.Value; }
		}

		public object this[string key] {
			get { return fields.TryGetValue(key, out object v) ? v : null; }
			set { fields[key] = value; }
		}

		public void Add(string key, object value) { fields[key] = value; }

		// Added to the stored value when saved, as the server does.
		public void Increment(string key, long amount = 1) {
			increments[key] = (increments.TryGetValue(key, out double d) ? d : 0) + amount;
		}

		// Inserts the row the first time, updates it after that.
		public void SaveAsync() {
			// The row is written at once to the in-memory store and no callback is taken, where
			// the SDK's SaveAsync sends it to the server in the background.
			if (row == null) {
				// New rows get no objectId, createDate or updateDate, which the server would add.
				row = new Dictionary<string, object>();
				Rows(class_name).Add(row);
			}
			foreach (var f in fields) { row[f.Key] = f.Value; }
			foreach (var i in increments) {
				row[i.Key] = (row.TryGetValue(i.Key, out object v) && v != null ? Convert.ToInt64(v) : 0) + (long)i.Value;
				fields[i.Key] = row[i.Key];
			}
			increments.Clear();
		}

		internal static List<Dictionary<string, object>> Rows(string class_name) {
			if (!store.ContainsKey(class_name)) { store[class_name] = new List<Dictionary<string, object>>(); }
			return store[class_name];
		}

		// Forgets every stored row (tests).
		public static void ClearStore() { store.Clear(); }
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string class_name;
		readonly List<Predicate<Dictionary<string, object>>> filters = new List<Predicate<Dictionary<string, object>>>();
		string order_key;
		bool descending;
		public int Limit = 100;

		public NCMBQuery(string class_name) { this.class_name = class_name; }

		public void WhereEqualTo(string key, object value) {
			filters.Add(r => Same(r.TryGetValue(key, out object v) ? v : null, value));
		}

		public void WhereNotEqualTo(string key, object value) {
			filters.Add(r => !Same(r.TryGetValue(key, out object v) ? v : null, value));
		}

		public void OrderByAscending(string key) { order_key = key; descending = false; }
		public void OrderByDescending(string key) { order_key = key; descending = true; }

		public void FindAsync(NCMBQueryCallback<T> callback) {
			var rows = NCMBObject.Rows(class_name).FindAll(r => filters.TrueForAll(f => f(r)));
			if (order_key != null) {
				var sorted = new List<Dictionary<string, object>>(rows);
				rows.Sort((a, b) => {
					int c = Compare(a.TryGetValue(order_key, out object x) ? x : null, b.TryGetValue(order_key, out object y) ? y : null);
					return c != 0 ? (descending ? -c : c) : sorted.IndexOf(a).CompareTo(sorted.IndexOf(b));
				});
			}
			var found = new List<T>();
			for (int i = 0; i < rows.Count && i < Limit; i++) {
				found.Add((T)new NCMBObject(class_name, rows[i]));
			}
			Player.NextFrame(() => callback(found, null));
		}

		static bool IsNumber(object o) { return o is int || o is long || o is short || o is float || o is double; }

		static bool Same(object a, object b) {
			if (IsNumber(a) && IsNumber(b)) { return Convert.ToDouble(a) == Convert.ToDouble(b); }
			return Equals(a, b);
		}

		static int Compare(object a, object b) {
			if (IsNumber(a) && IsNumber(b)) { return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b)); }
			return string.CompareOrdinal(Convert.ToString(a), Convert.ToString(b));
		}
	}
}
