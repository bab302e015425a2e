// Stands in for the Unity engine: WWW (real HTTP) and the Android Java bridge (a device that does nothing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	// A form-urlencoded POST. Hosts named in UNITY_LOCAL_HOSTS go to 127.0.0.1 (same port);
	// url stays as written. A coroutine that yields it resumes on a later frame, which waits for the answer.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] mBytes = new byte[0];
		string mError;
		public readonly string url;

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(() => Send(form));
		}

		void Send(WWWForm form)
		{
			try
			{
				var req = new HttpRequestMessage(HttpMethod.Post, Target(url)) { Content = new FormUrlEncodedContent(form.fields) };
				using HttpResponseMessage resp = client.Send(req);
				mBytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!resp.IsSuccessStatusCode) mError = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { mError = e.Message; }
		}

		static string Target(string url)
		{
			var local = (Environment.GetEnvironmentVariable("UNITY_LOCAL_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			var u = new UriBuilder(url);
			if (local.Contains(u.Host, StringComparer.OrdinalIgnoreCase)) u.Host = "127.0.0.1";
			return u.Uri.AbsoluteUri;
		}

		internal bool Wait() { task.Wait(); return true; }
		public string error { get { Wait(); return mError; } }
		public byte[] bytes { get { Wait(); return mBytes; } }
		public string text => Encoding.UTF8.GetString(bytes);
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => Make<T>();
		public T CallStatic<T>(string methodName, params object[] args) => Make<T>();
		public T GetStatic<T>(string fieldName) => Make<T>();
		public void Dispose() { }

		// Java objects come back as further stand-ins; every other answer is the type's default.
		static T Make<T>()
		{
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("");
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("");
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
