// Stand-in for the wttr.in weather service, which these machines cannot reach: a small HttpListener
// server on 127.0.0.1 answering GET /<city>?format=j1&lang=.. with the fields WeatherProvider reads,
// from weather-cities.txt beside it; a city it does not hold gets 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WeatherStandIn
{
    public class WeatherServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, string[]> cities = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        public readonly string Url;

        public WeatherServer(int port)
        {
            // names (comma separated), temp_C, humidity, English text, Chinese text, latitude, longitude
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "weather-cities.txt");
            foreach (string line in File.ReadAllLines(data))
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 7)
                    foreach (string name in fields[0].Split(',')) cities[name.Trim()] = fields;
            }
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                var context = listener.GetContext();
                string city = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Trim('/'));
                string body = "Unknown location";
                if (cities.TryGetValue(city, out string[] f))
                {
                    // Only lang=zh adds a translated description here, while wttr.in gives a lang_
                    // field for each language it supports; any other lang value leaves just the
                    // English text.
                    string zh = context.Request.QueryString["lang"] == "zh" ? $",\"lang_zh\":[{{\"value\":\"{f[4]}\"}}]" : "";
                    // The j1 reply holds only temp_C, humidity, weatherDesc and nearest_area's
                    // coordinates, where wttr.in sends many more fields.
                    body = $"{{\"current_condition\":[{{\"temp_C\":\"{f[1]}\",\"humidity\":\"{f[2]}\",\"weatherDesc\":[{{\"value\":\"{f[3]}\"}}]{zh}}}],"
                        + $"\"nearest_area\":[{{\"latitude\":\"{f[5]}\",\"longitude\":\"{f[6]}\"}}]}}";
                    context.Response.ContentType = "application/json";
                }
                else context.Response.StatusCode = 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            var server = new WeatherServer(args.Length > 0 ? int.Parse(args[0]) : 8765);
            Console.WriteLine("Weather stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
