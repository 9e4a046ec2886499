// Stand-in for the game's server, in process: answers the extension requests that the top-up screen
// sends from a data file (see server.json): GET_CONFIG a config group as arrConfigKey/arrConfigValue,
// GET_TY_GIA_QUY_DOI a price list with its tyGiaType, an unknown group or type with status false.
// NAP_TIEN_THE_CAO and NAP_INAPP_PURCHASE are payments: refused with the data's message unless a
// test's own call sets acceptPayments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public static class GameServer
{
    public static bool Running;
    /// <summary>Only a test's own call sets it.</summary>
    public static bool acceptPayments;
    /// <summary>Every request handled, in order.</summary>
    public static readonly List<ExtensionRequest> received = new List<ExtensionRequest>();
    static JsonElement data;

    public static void Start(string dataFile)
    {
        data = JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement.Clone();
        Running = true;
    }

    public static ISFSObject Handle(string cmd, ISFSObject request)
    {
        Console.WriteLine("server <- " + cmd + " " + request);
        received.Add(new ExtensionRequest(cmd, request));
        ISFSObject reply = SFSObject.NewInstance();
        JsonElement entry;
        bool status = data.TryGetProperty(cmd, out entry);
        if (cmd == "GET_CONFIG")
        {
            status = status && entry.TryGetProperty(request.GetUtfString("configGroupKey"), out entry);
            if (status)
            {
                reply.PutUtfStringArray("arrConfigKey", entry.EnumerateObject().Select(p => p.Name).ToArray());
                reply.PutUtfStringArray("arrConfigValue", entry.EnumerateObject().Select(p => p.Value.GetString()).ToArray());
            }
        }
        else if (cmd == "GET_TY_GIA_QUY_DOI")
        {
            string type = request.GetUtfString("tyGiaType");
            status = status && entry.TryGetProperty(type, out entry);
            if (status)
            {
                reply.PutUtfString("tyGiaType", type);
                foreach (JsonProperty list in entry.EnumerateObject())
                {
                    JsonElement[] values = list.Value.EnumerateArray().ToArray();
                    if (values.Any(v => v.ValueKind == JsonValueKind.String)) reply.PutUtfStringArray(list.Name, values.Select(v => v.GetString()).ToArray());
                    else reply.PutDoubleArray(list.Name, values.Select(v => v.GetDouble()).ToArray());
                }
            }
        }
        else if (status)
        {
            status = acceptPayments;
            reply.PutUtfString("message", entry.GetProperty(status ? "accepted" : "refused").GetString());
        }
        reply.PutBool("status", status);
        return reply;
    }
}
