// Stand-in for Unity's Resources, WWW and WWWForm (UnityEngine): assets are loaded from the
// Resources/ folder beside the program (ScriptableObjects from JSON, other assets from blank
// placeholder files); WWW sends a real HTTP request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		static Object Load(string path, Type type)
		{
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				asset = (Object)Read(type, JsonDocument.Parse(File.ReadAllText(file)).RootElement);
			} else {
				asset = (Object)Activator.CreateInstance(type);
			}
			asset.name = Path.GetFileName(path);
			return loaded[path] = asset;
		}

		// Public fields by name; enums by name; a field of an engine object type holds its path.
		static object Read(Type type, JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return e.GetString();
			if (type.IsEnum) return Enum.Parse(type, e.GetString());
			if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type);
			if (type.IsArray) {
				Array array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
				for (int i = 0; i < array.Length; i++) array.SetValue(Read(type.GetElementType(), e[i]), i);
				return array;
			}
			if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)) return Load(e.GetString(), type);
			object obj = Activator.CreateInstance(type);
			foreach (JsonProperty p in e.EnumerateObject()) type.GetField(p.Name)?.SetValue(obj, Read(type.GetField(p.Name).FieldType, p.Value));
			return obj;
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	// A new HttpClient each time, so HttpClient.DefaultProxy set before applies. The request is
	// finished before the constructor returns.
	public class WWW : CustomYieldInstruction
	{
		public string text;
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try {
				using (HttpClient client = new HttpClient()) {
					HttpResponseMessage response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public override bool keepWaiting => false;
	}
}
