// Stands in for the game's server: answers the calls of src/ServerUtils.cs (GetUser.php,
// CheckMultiplePromoCodes.php, SetUserInfos.php, the pricesv2.plist download) in the reply shape
// TorlevikResponseParser reads, {"<page>":[{"post":{...}}, ...]}. The game reaches it as its HTTP
// proxy (http_proxy=http://127.0.0.1:8090), so requests arrive in proxy form and are answered by
// the page named at the end of the path. Settings (environment or --NAME=value):
// BACKEND_PORT (default 8090), BACKEND_DATA_PATH (folder of users.json, default `data` beside the program).
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
string port = builder.Configuration["BACKEND_PORT"] ?? "8090";
string dataDir = builder.Configuration["BACKEND_DATA_PATH"] ?? Path.Combine(AppContext.BaseDirectory, "data");
string usersFile = Path.Combine(dataDir, "users.json");
string pricesFile = Path.Combine(AppContext.BaseDirectory, "pricesv2.plist");

var readComments = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip };
var promoCodes = JsonSerializer.Deserialize<Dictionary<string, string[]>>(
	File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "promocodes.json")), readComments);
var users = File.Exists(usersFile)
	? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(usersFile))
	: new Dictionary<string, long>();

var app = builder.Build();

app.Map("/{**path}", async (HttpContext ctx) =>
{
	string path = ctx.Request.Path.Value ?? "";
	string page = path.Substring(path.LastIndexOf('/') + 1);
	IFormCollection form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;

	switch (page)
	{
		case "GetUser.php":
			string deviceId = form["deviceId"];
			if (string.IsNullOrEmpty(deviceId))
				return Results.BadRequest();
			long id;
			lock (users)
			{
				if (!users.TryGetValue(deviceId, out id))
				{
					id = users.Count == 0 ? 1 : users.Values.Max() + 1;
					users[deviceId] = id;
					Directory.CreateDirectory(dataDir);
					File.WriteAllText(usersFile, JsonSerializer.Serialize(users));
				}
			}
			return Reply("getuser", new Dictionary<string, object> { ["idUser"] = id });

		case "CheckMultiplePromoCodes.php":
			string[] unlocks = promoCodes.GetValueOrDefault(form["code"].ToString(), []);
			var checks = form["idProds"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => new Dictionary<string, object> { ["idProd"] = p, ["correctCode"] = unlocks.Contains(p) });
			return Reply("checkmultiplepromocodes", checks.ToArray());

		case "SetUserInfos.php":
			return Reply("setuserinfos", new Dictionary<string, object> { ["DeviceId"] = form["DeviceId"].ToString(), ["registered"] = true });

		case "pricesv2.plist":
			return Results.File(pricesFile, "application/xml");
	}
	return Results.NotFound();
});

app.Run("http://127.0.0.1:" + port);

static IResult Reply(string key, params Dictionary<string, object>[] posts) =>
	Results.Json(new Dictionary<string, object> { [key] = posts.Select(p => new Dictionary<string, object> { ["post"] = p }) });
