// Stands in for the app's REST server: one in-memory store of records keyed by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GarmeroApi
{
    /// <summary>
    /// Each path holds a JsonArray (a collection of records with an "id") or a JsonObject (one
    /// record). Every reply is computed from what was sent or stored.
    /// </summary>
    public class Store
    {
        readonly object gate = new object();
        readonly Dictionary<string, JsonNode> paths = new Dictionary<string, JsonNode>();
        readonly Dictionary<string, string> keys = new Dictionary<string, string>();
        long lastId;

        /// <summary>
        /// The seed file is a JSON object: path => array of records, or path => one record.
        /// </summary>
        public Store(string seedFile)
        {
            if (string.IsNullOrEmpty(seedFile))
                return;
            foreach (var pair in JsonNode.Parse(File.ReadAllText(seedFile)).AsObject())
            {
                var node = pair.Value.DeepClone();
                foreach (var record in (node as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    record["id"] ??= NewId();
                paths[pair.Key.Trim('/')] = node;
            }
        }

        public static JsonNode FormValue(string value) => string.IsNullOrEmpty(value) ? null : JsonValue.Create(value);

        public static JsonObject Error(string code, string message) =>
            new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["code"] = code, ["message"] = message }) };

        static string Text(JsonNode node)
        {
            if (node is JsonValue value && value.TryGetValue(out string text))
                return text;
            return node?.ToJsonString();
        }

        static (string, string) Split(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? ("", path) : (path.Substring(0, slash), path.Substring(slash + 1));
        }

        string NewId() => (++lastId).ToString();

        JsonArray Collection(string path) => paths.TryGetValue(path, out var node) ? node as JsonArray : null;

        JsonObject Find(string path, string id) =>
            id == null ? null : Collection(path)?.OfType<JsonObject>().FirstOrDefault(r => Text(r["id"]) == id);

        static JsonObject Merge(JsonObject record, JsonObject fields)
        {
            foreach (var pair in fields.Where(p => p.Key != "id"))
                record[pair.Key] = pair.Value?.DeepClone();
            return (JsonObject)record.DeepClone();
        }

        public bool IsKnownKey(string key)
        {
            lock (gate)
                return !string.IsNullOrEmpty(key) && keys.ContainsKey(key);
        }

        /// <summary>
        /// POST …/{id} updates a record, POST …/{id}/{action} records the action on it, POST on a
        /// single record merges into it; otherwise the path is a collection: the "id" sent updates
        /// that record, else a new record is added.
        /// </summary>
        public (int, JsonNode) Post(string path, JsonObject fields)
        {
            lock (gate)
            {
                var (parent, last) = Split(path);
                var record = Find(parent, last);
                if (record != null)
                    return (200, Merge(record, fields));

                var (grandParent, id) = Split(parent);
                record = Find(grandParent, id);
                if (record != null)
                {
                    var actions = record["actions"] as JsonArray ?? new JsonArray();
                    actions.Add(last);
                    record["actions"] = actions;
                    return (200, record.DeepClone());
                }

                if (paths.TryGetValue(path, out var node) && node is JsonObject single)
                    return (200, Merge(single, fields));

                record = Find(path, Text(fields["id"]));
                if (record != null)
                    return (200, Merge(record, fields));

                var collection = Collection(path);
                if (collection == null)
                    paths[path] = collection = new JsonArray();
                record = new JsonObject { ["id"] = NewId() };
                collection.Add(record);
                return (200, Merge(record, fields));
            }
        }

        /// <summary>
        /// GET …/{id} (or ?id=) returns one record; a collection is listed in the list envelope,
        /// paged by offset/limit and filtered by equality on the other query values (a record
        /// without that field passes); deleted records are left out unless "deleted" is asked.
        /// </summary>
        public (int, JsonNode) Get(string path, JsonObject query)
        {
            lock (gate)
            {
                var (parent, last) = Split(path);
                var record = Find(parent, last) ?? Find(path, Text(query["id"]));
                if (record != null)
                    return (200, record.DeepClone());
                if (paths.TryGetValue(path, out var node) && node is JsonObject single)
                    return (200, single.DeepClone());

                int offset = int.TryParse(Text(query["offset"]), out var o) ? Math.Max(o, 0) : 0;
                int limit = int.TryParse(Text(query["limit"]), out var l) && l > 0 ? l : 100;
                var filters = query.Where(p => p.Key != "offset" && p.Key != "limit" && p.Value != null).ToList();
                var found = (Collection(path)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Where(r => query.ContainsKey("deleted") || Text(r["deleted"]) != "true")
                    .Where(r => filters.All(f => r[f.Key] == null
                        || string.Equals(Text(r[f.Key]), Text(f.Value), StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                var page = new JsonArray(found.Skip(offset).Take(limit).Select(r => r.DeepClone()).ToArray());
                return (200, new JsonObject
                {
                    ["object"] = "list",
                    ["hasMore"] = offset + limit < found.Count,
                    ["totalCount"] = found.Count,
                    ["limit"] = limit,
                    ["offset"] = offset,
                    ["data"] = page
                });
            }
        }

        /// <summary>
        /// DELETE …/{id} or DELETE …?id= marks the record deleted.
        /// </summary>
        public (int, JsonNode) Delete(string path, JsonObject query)
        {
            lock (gate)
            {
                var (parent, last) = Split(path);
                var record = Find(path, Text(query["id"])) ?? Find(parent, last);
                if (record == null)
                    return (404, Error("not_found", "Registro não encontrado."));
                record["deleted"] = true;
                return (200, new JsonObject { ["deleted"] = true, ["id"] = Text(record["id"]) });
            }
        }

        /// <summary>
        /// Sign-up stores the user sent in the users collection (one per e-mail) and opens a session.
        /// </summary>
        public (int, JsonNode) SignUp(string usersPath, JsonObject fields)
        {
            lock (gate)
            {
                string email = Text(fields["email"]);
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(Text(fields["password"])))
                    return (400, Error("invalid_user", "Informe e-mail e senha."));
                if (FindUser(usersPath, email) != null)
                    return (400, Error("email_in_use", "E-mail já cadastrado."));

                var users = Collection(usersPath);
                if (users == null)
                    paths[usersPath] = users = new JsonArray();
                var user = new JsonObject { ["id"] = NewId() };
                Merge(user, fields);
                users.Add(user);
                return (200, Session(user));
            }
        }

        /// <summary>
        /// Log-in checks the e-mail ("username") and the password as sent against the stored users.
        /// </summary>
        public (int, JsonNode) LogIn(string usersPath, JsonObject fields)
        {
            lock (gate)
            {
                var user = FindUser(usersPath, Text(fields["username"] ?? fields["email"]));
                if (user == null || Text(user["password"]) != Text(fields["password"]))
                    return (400, Error("invalid_credentials", "E-mail ou senha inválidos."));
                return (200, Session(user));
            }
        }

        JsonObject FindUser(string usersPath, string email) =>
            email == null ? null : Collection(usersPath)?.OfType<JsonObject>()
                .FirstOrDefault(u => string.Equals(Text(u["email"]), email, StringComparison.OrdinalIgnoreCase));

        JsonObject Session(JsonObject user)
        {
            string key = Guid.NewGuid().ToString("N");
            string id = Text(user["id"]);
            keys[key] = id;
            var reply = (JsonObject)user.DeepClone();
            reply.Remove("password");
            reply["userId"] = id;
            reply["customerId"] = id;
            reply["userEmail"] = Text(user["email"]);
            reply["apiKey"] = key;
            return reply;
        }
    }
}
