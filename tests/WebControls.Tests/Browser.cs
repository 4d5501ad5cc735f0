// A test's browser on the in-process host: writes a page into the site, GETs it, and POSTs it
// back with its hidden fields and the session cookie, as the IE behaviours would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebControls.Tests
{
    public class Browser
    {
        private string _cookie = "";
        private string _page;
        public string Html;
        public int Status;

        /// <summary>Writes a page whose form holds <paramref name="body"/>, with <paramref name="script"/> as its server script.</summary>
        public static string Page(string name, string body, string script = "", string directive = "")
        {
            File.WriteAllText(Path.Combine(PageHost.Site, name + ".aspx"),
                "<%@ Page Language=\"C#\" " + directive + " %>\n<script runat=\"server\">\n" + script +
                "\n</script>\n<html><body><form id=\"form1\" runat=\"server\">\n" + body + "\n</form></body></html>", Encoding.UTF8);
            return name + ".aspx";
        }

        public string Get(string page, string query = "")
        {
            _page = page;
            return Send("GET", query, null);
        }

        /// <summary>Posts the last page back: its hidden fields, then the given name/value pairs over them.</summary>
        public string Post(params string[] fields)
        {
            Dictionary<string, string> form = HiddenFields(Html);
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
            {
                if (body.Length > 0) body.Append('&');
                body.Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
            }
            return Send("POST", "", body.ToString());
        }

        private string Send(string verb, string query, string body)
        {
            string[] answer = PageHost.Instance.Process(verb, _page, query, body, _cookie);
            Status = int.Parse(answer[0]);
            Match session = Regex.Match(answer[1], @"ASP\.NET_SessionId=[^;\n]*");
            if (session.Success) _cookie = session.Value;
            Html = answer[3];
            return Html;
        }

        public static Dictionary<string, string> HiddenFields(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html ?? "", @"<input\b(?:[^>""']|""[^""]*""|'[^']*')*>", RegexOptions.IgnoreCase))
            {
                if (!Regex.IsMatch(input.Value, @"type\s*=\s*[""']?hidden", RegexOptions.IgnoreCase)) continue;
                string name = Attribute(input.Value, "name");
                if (name != null) fields[name] = HttpUtility.HtmlDecode(Attribute(input.Value, "value") ?? "");
            }
            return fields;
        }

        public static string Attribute(string tag, string name)
        {
            Match m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value : null;
        }
    }
}
