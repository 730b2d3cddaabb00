// Stand-in for the online ABN register (the ABR's ABN look-up), which can't be reached here: a small local HTTP server that answers look-ups from a register CSV file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Microsoft.VisualBasic.FileIO;

namespace AbnRegister
{
    /// <summary>
    /// Answers GET {prefix}?abn=NNNNNNNNNNN with the register's JSON for that ABN: the CSV's
    /// columns by their header names (BusinessName as a list, an empty Gst as null) and an empty
    /// Message, or empty fields and a Message when the ABN is not in the file.
    /// </summary>
    public class RegisterServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, object>> _records = new Dictionary<string, Dictionary<string, object>>();
        private readonly string[] _fields;

        public RegisterServer(string csvPath, string prefix)
        {
            using (var parser = new TextFieldParser(csvPath) { Delimiters = new[] { "," } })
            {
                _fields = parser.ReadFields();
                while (!parser.EndOfData)
                {
                    var record = _fields.Zip(parser.ReadFields(), (field, value) => (field, value))
                        .ToDictionary(f => f.field, f => Value(f.field, f.value));
                    _records[record["Abn"].ToString()] = record;
                }
            }

            _listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(() => Serve());
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                var abn = (context.Request.QueryString["abn"] ?? string.Empty).Replace(" ", string.Empty);
                var answer = new JavaScriptSerializer().Serialize(Lookup(abn));
                Console.WriteLine($"{abn}: {answer}");
                var body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private Dictionary<string, object> Lookup(string abn)
        {
            if (_records.TryGetValue(abn, out var record))
            {
                return new Dictionary<string, object>(record) { ["Message"] = string.Empty };
            }

            var unknown = _fields.ToDictionary(f => f, f => Value(f, string.Empty));
            unknown["Message"] = "No record found for ABN " + abn + ".";
            return unknown;
        }

        private static object Value(string field, string value)
        {
            switch (field)
            {
                case "BusinessName":
                    return value.Length == 0 ? new string[0] : new[] { value };
                case "Gst":
                    return value.Length == 0 ? null : value;
                default:
                    return value;
            }
        }
    }
}
