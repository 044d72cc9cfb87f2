// Stands in for the app's REST server: one in-memory store of records keyed by path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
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
            if (!string.IsNullOrEmpty(seedFile))
                Seed(JsonNode.Parse(File.ReadAllText(seedFile)).AsObject());
        }

        /// <summary>
        /// Puts records in as the seed file does (path => records), replacing what the path held.
        /// </summary>
        public void Seed(JsonObject records)
        {
            lock (gate)
            {
                foreach (var pair in records)
                {
                    // A path seeded with null holds no record (the server has none: GET answers 404).
                    var node = pair.Value?.DeepClone();
                    foreach (var record in (node as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                        record["id"] ??= NewId();
                    paths[pair.Key.Trim('/')] = node;
                }
            }
        }

        /// <summary>
        /// Forgets every record and session (a test's empty server).
        /// </summary>
        public void Clear()
        {
            lock (gate)
            {
                paths.Clear();
                keys.Clear();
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

        JsonArray Collection(string path)
        {
            if (paths.TryGetValue(path, out var node))
                return node as JsonArray;
            // The api/v3 paths reach the same records as the api/v2 ones (a charge's api/v3/payment/{id}/receiveInCash).
            if (path.StartsWith("api/v3/") && paths.TryGetValue("api/v2/" + path.Substring(7), out node))
                return node as JsonArray;
            // A collection under a record is also the one its list action lists: …/c1/statements is …/c1/listStatements;
            // and what a request action makes is what the list action beside it lists: …/request is …/list.
            var (parent, last) = Split(path);
            if ((last == "request" || last == "list") && paths.TryGetValue(parent + (last == "list" ? "/request" : "/list"), out node))
                return node as JsonArray;
            return last.Length > 0 && paths.TryGetValue(parent + "/list" + char.ToUpper(last[0]) + last.Substring(1), out node) ? node as JsonArray : null;
        }

        JsonObject Find(string path, string id) =>
            id == null ? null : Collection(path)?.OfType<JsonObject>().FirstOrDefault(r => Text(r["id"]) == id);

        /// <summary>The one record held at the path (an empty one is made when it holds none).</summary>
        JsonObject Single(string path) =>
            paths.TryGetValue(path, out var node) && node is JsonObject single ? single : (JsonObject)(paths[path] = new JsonObject());

        /// <summary>
        /// Stores the fields in the record; the reply shows a field sent as the id of a record of
        /// the api/v2 collection of its name whose "object" is that name (businessActivity = "3")
        /// as that record, the way the server embeds such objects.
        /// </summary>
        JsonObject Merge(JsonObject record, JsonObject fields)
        {
            foreach (var pair in fields.Where(p => p.Key != "id"))
                record[pair.Key] = pair.Value?.DeepClone();
            // A charge's interest, fine and discount sent flat (the wizard's "interest": 1, "fine": 2,
            // "fineType": "FIXED" …) are kept as the objects the app reads back (PaymentInterestModel,
            // PaymentFineModel, PaymentDiscountModel: value, type). Only with interest among them: a
            // bill's lone discount stays a number, as BillModel reads it.
            if (record["interest"]?.GetValueKind() == JsonValueKind.Number)
                foreach (var name in new[] { "interest", "fine", "discount" }.Where(n => record[n]?.GetValueKind() == JsonValueKind.Number))
                    record[name] = new JsonObject { ["value"] = record[name].DeepClone(), ["type"] = record[name + "Type"]?.DeepClone() };
            foreach (var pair in record.Where(p => p.Value is JsonValue))
                if (Find("api/v2/" + pair.Key, Text(pair.Value)) is JsonObject related && Text(related["object"]) == pair.Key)
                    embedded.GetOrCreateValue(record).Add(pair.Key);
            return Shown(record);
        }

        /// <summary>Per stored record, the fields its replies show as the records they name (Merge).</summary>
        readonly System.Runtime.CompilerServices.ConditionalWeakTable<JsonObject, HashSet<string>> embedded =
            new System.Runtime.CompilerServices.ConditionalWeakTable<JsonObject, HashSet<string>>();

        /// <summary>
        /// A stored record as the server shows it, in every reply (a list's too): the fields Merge
        /// embedded are the records they name; a field "{name}Id" holding the "{name}Id" (or else the id) of a
        /// record of api/v2/{name} (a transfer's bankAccountInfoId, the commercial information's businessActivityId)
        /// comes with that record as "{name}" (bankAccountInfo, businessActivity).
        /// </summary>
        JsonObject Shown(JsonObject record)
        {
            var reply = (JsonObject)record.DeepClone();
            foreach (var pair in reply.ToList().Where(p => p.Value is JsonValue))
            {
                if (embedded.TryGetValue(record, out var names) && names.Contains(pair.Key) && Find("api/v2/" + pair.Key, Text(pair.Value)) is JsonObject related)
                    reply[pair.Key] = related.DeepClone();
                string name = pair.Key.EndsWith("Id") ? pair.Key.Substring(0, pair.Key.Length - 2) : null;
                if (name != null
                    && Collection("api/v2/" + name)?.OfType<JsonObject>().FirstOrDefault(r => r != record && (Text(r[pair.Key]) ?? Text(r["id"])) == Text(pair.Value)) is JsonObject named)
                    reply[name] = named.DeepClone();
            }
            return reply;
        }

        /// <summary>
        /// Records the action (the last part of <paramref name="path"/>) on the record, which gets what the server
        /// sets when it takes the action (a dispute's status …): a record seeded at "{path}/new". Returns it as shown.
        /// </summary>
        JsonObject Take(JsonObject record, string path)
        {
            var actions = record["actions"] as JsonArray ?? new JsonArray();
            string action = Split(path).Item2;
            actions.Add(action);
            record["actions"] = actions;
            // toggle{Field} flips the record's field (a payment link's toggleActive: active).
            string toggled = action.StartsWith("toggle") && action.Length > 6 ? char.ToLower(action[6]) + action.Substring(7) : null;
            if (toggled != null)
                record[toggled] = Text(record[toggled]) != "true";
            if (paths.TryGetValue(path + "/new", out var taken) && taken is JsonObject changes)
                Merge(record, changes);
            return Shown(record);
        }

        public bool IsKnownKey(string key)
        {
            lock (gate)
                return !string.IsNullOrEmpty(key) && keys.ContainsKey(key);
        }

        /// <summary>
        /// POST …/{id} updates a record, POST …/{id}/{action} records the action on it, POST on a
        /// single record merges into it; otherwise the path is a collection: the "id" sent updates
        /// that record (or, when it is a record of the collection above, POST …/{action} records
        /// the action on it), else a new record is added (first given the fields seeded at "{path}/new").
        /// POST …/list lists (Pending); the wizard's save makes its charge (Wizard).
        /// </summary>
        public (int, JsonNode) Post(string path, JsonObject fields)
        {
            lock (gate)
            {
                var (parent, last) = Split(path);
                if (last == "list")
                    return Pending(path, fields);
                if (path == "api/v2/wizard/save")
                    return (200, Wizard(fields));
                // A charge now (an api/v2/payment sent with a card's number) charges the card at once: the charge is
                // CONFIRMED, with no dunning yet (an empty paymentDunningInfo, as the app reads it), for the customer of its
                // customer.* fields (the one customer.id names, else a new one); the rest it sends (geolocationInfo …) is kept.
                if (path == "api/v2/payment" && fields["creditCardNumber"] != null)
                {
                    var charge = new JsonObject { ["object"] = "payment", ["status"] = "CONFIRMED", ["paymentDunningInfo"] = new JsonObject() };
                    var customer = new JsonObject { ["object"] = "customer" };
                    foreach (var pair in fields)
                        if (pair.Key.StartsWith("customer."))
                            customer[pair.Key.Substring("customer.".Length)] = pair.Value?.DeepClone();
                        else
                            charge[pair.Key] = pair.Value?.DeepClone();
                    charge["customer"] = (Find("api/v2/customer", Text(customer["id"])) ?? Add("api/v2/customer", customer))["id"].DeepClone();
                    return (200, Add(path, charge));
                }
                // Saving the commercial information (saveProviderInfo) saves the record getCommercialInfo answers.
                if (path == "api/v3/account/saveProviderInfo")
                    return (200, Merge(Single("api/v3/account/getCommercialInfo"), fields));
                // A bill is paid by the line sent (linhaDigitavel), which the bill shows as its identificationField.
                if (path == "api/v2/bill")
                    fields["identificationField"] ??= fields["linhaDigitavel"]?.DeepClone();
                // A device-update request holds the device its authorizationDeviceId names (one saved at a path under it:
                // saveSmsTokenAuthorizationDevice …) as authorizationDevice, awaiting the server's approval; from then on it
                // is the one request the path holds (its GET answers it).
                if (path == "api/v2/authorizationDeviceUpdateRequest")
                {
                    var device = paths.Keys.Where(k => Split(k).Item1 == path).Select(k => Find(k, Text(fields["authorizationDeviceId"]))).FirstOrDefault(d => d != null);
                    var request = new JsonObject { ["id"] = NewId(), ["status"] = "AWAITING_APPROVAL", ["authorizationDevice"] = device?.DeepClone() };
                    paths[path] = request;
                    return (200, Merge(request, fields));
                }
                var record = Find(parent, last);
                if (record != null)
                    return (200, Merge(record, fields));

                var (grandParent, id) = Split(parent);
                record = Find(grandParent, id);
                if (record != null)
                {
                    // What the server checks before it takes the action: a record seeded at "{path}/checks" maps a
                    // field to the refusal it answers when the value sent is not the record's (a card's last digits …).
                    if (paths.TryGetValue(path + "/checks", out var checks) && checks is JsonObject rules)
                        foreach (var rule in rules.Where(r => Text(fields[r.Key]) != Text(record[r.Key])))
                            return (400, Error("invalid_" + rule.Key, Text(rule.Value)));
                    Take(record, path);
                    // The fields sent with the action (a dispute's reason …) are kept as a record at the action's path.
                    if (fields.Count > 0)
                    {
                        var sent = new JsonObject { ["id"] = NewId() };
                        Merge(sent, fields);
                        (Collection(path) ?? (JsonArray)(paths[path] = new JsonArray())).Add(sent);
                    }
                    // A charge received in cash is received: its status, with the value and the date sent.
                    if (last == "receiveInCash")
                    {
                        record["status"] = "RECEIVED_IN_CASH";
                        record["value"] = fields["value"]?.DeepClone();
                        record["paymentDate"] = fields["paymentDate"]?.DeepClone();
                    }
                    // A critical actions' group is cancelled; the answer is the pending list left (the app reads its envelope).
                    if (last == "cancelGroup")
                    {
                        record["status"] = "CANCELLED";
                        return Pending(grandParent + "/list", new JsonObject());
                    }
                    return (200, record.DeepClone());
                }

                if (paths.TryGetValue(path, out var node) && node is JsonObject single)
                {
                    var answer = Merge(single, fields);
                    // The dunning simulation gives the charge back as the id sent (PaymentDunningSimulationModel.PaymentId), not embedded.
                    if (path == "api/v2/paymentDunning/simulate")
                        answer["payment"] = fields["payment"]?.DeepClone();
                    // The device of a validated activation code (the token app's) is the account's authorization device from then on.
                    if (path == "api/v2/accountValidateActivationCode" && answer["authorizationDevice"] is JsonObject device)
                    {
                        Single("api/v2/authorizationDevice")["activeDevice"] = device.DeepClone();
                        Single("api/v2/account/getAccountConfig")["authorizationDevice"] = device.DeepClone();
                    }
                    return (200, answer);
                }

                // The id sent names the record to update; so does "{name}Id" for a record the app knows by it (a bank
                // account's bankAccountInfoId).
                record = Find(path, Text(fields["id"] ?? fields[last + "Id"]));
                if (record != null)
                    return (200, Merge(record, fields));

                // POST …/{action} sending the id of a record above: the action is on that record.
                record = Find(parent, Text(fields["id"]));
                if (record != null)
                    return Post(parent + "/" + Text(fields["id"]) + "/" + last, fields);

                // … or the id of a record made or listed at another path of that collection (…/request,
                // …/list): the action is on that record, which gets what a record seeded at "{path}/new"
                // holds (its new status …); the reply is that record, its references expanded.
                var other = paths.Keys.FirstOrDefault(k => Split(k).Item1 == parent && Find(k, Text(fields["id"])) != null);
                if (other != null)
                {
                    record = Find(other, Text(fields["id"]));
                    return (200, Take(record, path));
                }

                return (200, Add(path, fields));
            }
        }

        /// <summary>
        /// Adds a new record of the fields to the path's collection; returns it as shown.
        /// </summary>
        JsonObject Add(string path, JsonObject fields)
        {
            var collection = Collection(path);
            if (collection == null)
                paths[path] = collection = new JsonArray();
            var record = new JsonObject { ["id"] = NewId() };
            // An uploaded file is known to the app by its publicId (GarmeroFileModel): the server gives its id,
            // and the name and extension of the file part sent (the row shows that name).
            if (path == "api/v2/temporaryFile")
            {
                record["publicId"] = record["id"].DeepClone();
                record["originalName"] = Text(fields["file"]);
                record["extension"] = Path.GetExtension(Text(fields["file"]) ?? "").TrimStart('.');
            }
            // What the server sets on every new record of the path (its status …): a record seeded at "{path}/new".
            if (paths.TryGetValue(path + "/new", out var given) && given is JsonObject defaults)
                Merge(record, defaults);
            collection.Add(record);
            Merge(record, fields);
            // A bank account is known to the app by its bankAccountInfoId (BankAccountInfoModel): the server gives its id,
            // and a new one awaits the server's approval.
            if (path == "api/v2/bankAccountInfo")
            {
                record["bankAccountInfoId"] = record["id"].DeepClone();
                record["status"] ??= "AWAITING_APPROVAL";
            }
            return Shown(record);
        }

        /// <summary>
        /// The wizard's save (api/v2/wizard/save) makes what it describes: a charge of its payment* fields
        /// (paymentValue is the value …) and the rest it sends (interest, fine …), for the customer picked or a
        /// new one of its customerAccount* fields; with chargeType INSTALLMENT, the plan (api/v2/installments:
        /// the total, paymentValue and installmentCount) and a charge a month of it; with RECURRENT, the
        /// subscription (api/v2/subscription: its cycle, nextDueDate) and its first charge, which name it by its id
        /// (PaymentModel.Installment, Subscription). A new charge has no dunning yet (an empty paymentDunningInfo,
        /// as the app reads it). Answers the first charge.
        /// </summary>
        JsonObject Wizard(JsonObject sent)
        {
            static string Unprefixed(string key, string prefix) => char.ToLower(key[prefix.Length]) + key.Substring(prefix.Length + 1);
            var charge = new JsonObject { ["object"] = "payment", ["status"] = "PENDING", ["paymentDunningInfo"] = new JsonObject() };
            var customer = new JsonObject { ["object"] = "customer" };
            foreach (var pair in sent.Where(p => p.Key != "customerAccountId"))
            {
                if (pair.Key.StartsWith("customerAccount"))
                    customer[Unprefixed(pair.Key, "customerAccount")] = pair.Value?.DeepClone();
                else
                    charge[pair.Key.StartsWith("payment") ? Unprefixed(pair.Key, "payment") : pair.Key] = pair.Value?.DeepClone();
            }
            charge["customer"] = (Find("api/v2/customer", Text(sent["customerAccountId"])) ?? Add("api/v2/customer", customer))["id"].DeepClone();

            string type = Text(sent["chargeType"]);
            int count = type == "INSTALLMENT" ? int.Parse(Text(sent["installments"])) : 1;
            if (type == "INSTALLMENT" || type == "RECURRENT")
            {
                decimal value = decimal.Parse(Text(charge["value"]), CultureInfo.InvariantCulture);
                var group = type == "INSTALLMENT"
                    ? new JsonObject { ["value"] = value * count, ["paymentValue"] = value, ["installmentCount"] = count, ["status"] = "PENDING" }
                    : new JsonObject { ["value"] = value, ["cycle"] = Text(sent["subscriptionCycle"]), ["nextDueDate"] = Text(charge["dueDate"]),
                        ["endDate"] = Text(sent["subscriptionEndDate"]), ["status"] = "ACTIVE" };
                foreach (var name in new[] { "billingType", "description", "customer" })
                    group[name] = charge[name]?.DeepClone();
                charge[type == "INSTALLMENT" ? "installment" : "subscription"] = Add(type == "INSTALLMENT" ? "api/v2/installments" : "api/v2/subscription", group)["id"].DeepClone();
            }

            DateTime.TryParseExact(Text(charge["dueDate"]), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var due);
            JsonObject first = null;
            for (int i = 0; i < count; i++)
            {
                var one = (JsonObject)charge.DeepClone();
                if (i > 0)
                    one["dueDate"] = due.AddMonths(i).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                var added = Add("api/v2/payment", one);
                first ??= added;
            }
            return first;
        }

        /// <summary>
        /// The pending critical actions (listed by POST …/list, and answered to a group's cancel): as GET lists
        /// them, less those whose group (a record of the collection above) was authorized or cancelled since.
        /// </summary>
        (int, JsonNode) Pending(string path, JsonObject query)
        {
            var (status, reply) = Get(path, query);
            if (reply["data"] is JsonArray actions)
                foreach (var action in actions.ToList().Where(a => Text(Find(Split(path).Item1, Text(a?["group"]?["id"]))?["status"]) is "AUTHORIZED" or "CANCELLED"))
                    actions.Remove(action);
            return (status, reply);
        }

        /// <summary>
        /// GET …/{id} (or ?id=) returns one record; a collection is listed in the list envelope,
        /// paged by offset/limit and filtered by equality on the other query values (a record
        /// without that field passes); deleted records are left out unless "deleted" is asked. The
        /// one record held at a path answers when the query values it has plain fields for are its own,
        /// else 404 (a lookup of another key than the one held).
        /// </summary>
        public (int, JsonNode) Get(string path, JsonObject query)
        {
            lock (gate)
            {
                var (parent, last) = Split(path);
                var record = Find(parent, last) ?? Find(path, Text(query["id"]));
                // GET …/{id}/show reads the record, as GET …/{id} does; so does a card's sync with the card it issued
                // (…/{id}/syncWithExternalCard): the server's card is the record.
                if (record == null && (last == "show" || last == "syncWithExternalCard"))
                    record = Find(Split(parent).Item1, Split(parent).Item2);
                if (record != null)
                    return (200, Shown(record));
                // GET …/{id} or …?id= of a record the collection doesn't hold (…/{id} naming no other path) answers 404.
                bool unknown = query["id"] != null ? Collection(path) != null : !paths.ContainsKey(path) && Collection(path) == null && Collection(parent) != null;
                if (unknown || paths.TryGetValue(path, out var none) && none == null)
                    return (404, Error("not_found", "Registro não encontrado."));
                if (paths.TryGetValue(path, out var node) && node is JsonObject single)
                    return query.All(f => !(single[f.Key] is JsonValue) || string.Equals(Text(single[f.Key]), Text(f.Value), StringComparison.OrdinalIgnoreCase))
                        ? (200, Shown(single))
                        : (404, Error("not_found", "Registro não encontrado."));

                int offset = int.TryParse(Text(query["offset"]), out var o) ? Math.Max(o, 0) : 0;
                int limit = int.TryParse(Text(query["limit"]), out var l) && l > 0 ? l : 100;
                var filters = query.Where(p => p.Key != "offset" && p.Key != "limit" && p.Value != null).ToList();
                var found = (Collection(path)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    .Where(r => query.ContainsKey("deleted") || Text(r["deleted"]) != "true")
                    .Where(r => filters.All(f => r[f.Key] == null
                        || string.Equals(Text(r[f.Key]), Text(f.Value), StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                var page = new JsonArray(found.Skip(offset).Take(limit).Select(r => (JsonNode)Shown(r)).ToArray());
                return (200, new JsonObject
                {
                    ["object"] = "list",
                    ["hasMore"] = offset + limit < found.Count,
                    ["totalCount"] = found.Count,
                    ["limit"] = limit,
                    ["offset"] = offset,
                    ["data"] = page,
                    ["extraData"] = ExtraData(path)
                });
            }
        }

        /// <summary>
        /// The list's extraData: one element per field of the record held at "{path}/extraData"
        /// (seeded, as the server's own data on the account); empty when there is none.
        /// </summary>
        JsonArray ExtraData(string path) =>
            new JsonArray((paths.TryGetValue(path + "/extraData", out var node) && node is JsonObject extra ? extra : new JsonObject())
                .Select(p => (JsonNode)new JsonObject { [p.Key] = p.Value?.DeepClone() }).ToArray());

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
        /// Sign-up stores the user sent in the users collection (one per e-mail) and opens a session;
        /// a record seeded at the sign-up path holds the fields the server gives every new user.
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
                // What the server gives every new user (its modules …): a record seeded at the sign-up path.
                if (paths.TryGetValue(usersPath + "/save", out var given) && given is JsonObject defaults)
                    Merge(user, defaults);
                Merge(user, fields);
                users.Add(user);
                return (200, Session(user));
            }
        }

        /// <summary>
        /// Log-in checks the e-mail ("username") and the password as sent against the stored users;
        /// a wrong pair gets the error code the app's log-in reads.
        /// </summary>
        public (int, JsonNode) LogIn(string usersPath, JsonObject fields)
        {
            lock (gate)
            {
                var user = FindUser(usersPath, Text(fields["username"] ?? fields["email"]));
                if (user == null || Text(user["password"]) != Text(fields["password"]))
                    return (400, Error("invalid_username_or_password", "E-mail ou senha inválidos."));
                // A user with a second factor gets its data only; the session comes with AuthorizeMfa.
                if (user["mfaInfo"] is JsonObject mfa)
                    return (200, new JsonObject { ["mfaInfo"] = mfa.DeepClone() });
                return (200, Session(user));
            }
        }

        /// <summary>
        /// The second factor: the code sent must be the one held on the user whose mfaInfo has the id sent.
        /// </summary>
        public (int, JsonNode) AuthorizeMfa(string usersPath, JsonObject fields)
        {
            lock (gate)
            {
                string id = Text(fields["id"]), code = Text(fields["code"]);
                if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(code))
                    return (400, Error("code_and_id_mandatory", "Informe o código."));
                var user = Collection(usersPath)?.OfType<JsonObject>().FirstOrDefault(u => Text(u["mfaInfo"]?["id"]) == id);
                if (user == null || Text(user["mfaCode"]) != code)
                    return (400, Error("invalid_mfa_code", "Código inválido."));
                var reply = Session(user);
                reply.Remove("mfaInfo");
                return (200, reply);
            }
        }

        /// <summary>
        /// The e-mail check of sign-up: success when no stored user has the e-mail sent.
        /// </summary>
        public (int, JsonNode) EmailFree(string usersPath, JsonObject fields)
        {
            lock (gate)
                return (200, new JsonObject { ["success"] = FindUser(usersPath, Text(fields["email"])) == null });
        }

        /// <summary>
        /// Password change of the session's user: the current password must match (else the error
        /// code the app reads) and the new one its confirmation; the reply carries a new session key.
        /// </summary>
        public (int, JsonNode) ChangePassword(string usersPath, string key, JsonObject fields)
        {
            lock (gate)
            {
                var user = Collection(usersPath)?.OfType<JsonObject>().FirstOrDefault(u => Text(u["id"]) == keys[key]);
                if (user == null || Text(user["password"]) != Text(fields["currentPassword"]))
                    return (400, Error("password.incorrect.current", "Senha atual incorreta."));
                if (string.IsNullOrEmpty(Text(fields["newPassword"])) || Text(fields["newPassword"]) != Text(fields["newPasswordConfirm"]))
                    return (400, Error("password.not.equal", "As senhas não conferem."));
                user["password"] = Text(fields["newPassword"]);
                var reply = Session(user);
                reply["message"] = "Senha alterada com sucesso.";
                return (200, reply);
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
            reply.Remove("mfaCode");
            reply["userId"] = id;
            reply["customerId"] = id;
            reply["userEmail"] = Text(user["email"]);
            reply["apiKey"] = key;
            return reply;
        }
    }
}
