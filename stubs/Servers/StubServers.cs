// Small replacements for the coupon server (RankServer's CouponCheck.php, port 8089) and the cross-promotion
// server (Crossshock's GameStart.aspx, port 9696), on 127.0.0.1. WWW sends the hosts named in
// UNITY_LOCAL_HOSTS here, keeping the port. The coupons come from coupons.json beside this file; a code
// is used once (by anyone), kept in memory while the program runs (Start serves once).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public static class StubServers
{
	class Coupon
	{
		public string Code;
		public int Gold;
		public int Ball;
		public bool Used;
	}

	static List<Coupon> coupons;
	static HttpListener couponServer;

	public static void Start()
	{
		if (couponServer != null) return;
		coupons = JsonSerializer.Deserialize<List<Coupon>>(File.ReadAllText(FindCouponFile()), new JsonSerializerOptions { IncludeFields = true });
		couponServer = Listen("http://127.0.0.1:8089/", CouponCheck);
		Listen("http://127.0.0.1:9696/", form => "{\"Result\":1}");
	}

	// Answers in the shape RankServer reads: StatusCode 1 = served; ResultCode 1 pays Gold_Amount and
	// Ball_No (0 = no ball), ResultCode 0 shows Message.
	static string CouponCheck(System.Collections.Specialized.NameValueCollection form)
	{
		Coupon c = coupons.Find(x => x.Code == form["CouponNo"]);
		int code = c != null && !c.Used ? 1 : 0;
		string message = c == null ? "This coupon number does not exist." : c.Used ? "This coupon has already been used." : "";
		if (code == 1) c.Used = true;
		return JsonSerializer.Serialize(new
		{
			Server = new[] { new { StatusCode = 1 } },
			Result = new[] { new { ResultCode = code, Message = message, Gold_Amount = code == 1 ? c.Gold : 0, Ball_No = code == 1 ? c.Ball : 0 } },
		});
	}

	static HttpListener Listen(string prefix, Func<System.Collections.Specialized.NameValueCollection, string> answer)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] bytes = Encoding.UTF8.GetBytes(answer(HttpUtility.ParseQueryString(body)));
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	// stubs/Servers/coupons.json, looked for upward from the current folder and from the program's folder.
	static string FindCouponFile()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "stubs", "Servers", "coupons.json");
				if (File.Exists(path)) return path;
			}
		}
		throw new FileNotFoundException("stubs/Servers/coupons.json not found");
	}
}
