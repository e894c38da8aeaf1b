/*
 * Base class for the generated data wrappers: it holds the item key, loads the item on
 * construction, and provides JSON and save helpers built on each subclass's SaveToDict and
 * LoadFromDict.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace GameDataEditor
{
	public abstract class IGDEData
	{
		protected string _key;
		public string key
		{
			get { return _key; }
		}
		public IGDEData (string key)
		{
			_key = key;
			// Loads the item: the data file's fields, saved values over them (none for a clone's GUID).
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// LoadFromDict is overridden, so this call runs the subclass version before the
			// subclass constructor body, e.g. before GDEGameDataData registers itself.
			LoadFromDict(_key, dict);
		}
		public abstract void UpdateCustomItems (bool rebuildKeyList);
		public abstract Dictionary<string, object> SaveToDict ();
		public abstract void LoadFromDict (string dataKey, Dictionary<string, object> dict);
		public abstract void LoadFromSavedData (string dataKey);
		public void LoadFromJson (string key, string json)
		{
			var o = JSON.Parse (json);
			Dictionary<string, object> dict = DictionaryExtensions.ParseJsonObjectToDict (o);
			LoadFromDict (key, dict);
		}
		public string ToJson ()
		{
			return Serialization.ToCompactJson (SaveToDict ());
		}
		public string ToPrettyJson ()
		{
			return Serialization.ToPrettyJson (SaveToDict ());
		}
		public void Save ()
		{
			GDEDataManager.SetAll (_key, SaveToDict (), false, false);
		}
	}
}
