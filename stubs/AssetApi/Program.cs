// Stand-in for the asset web API: POST /api/Computers with a tbl_ad_stage JSON body adds that row through
// assetdbEntities and answers 201 Created; a body it cannot read answers 400, any other request 404.
using System;
using System.IO;
using System.Net;
using System.Threading;
using AssetMan.Data;
using Newtonsoft.Json;

namespace AssetApi
{
    public class Program
    {
        public static void Main()
        {
            Start();
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:40532/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Answer(listener.GetContext());
                    }
                }
                catch (Exception) when (!listener.IsListening)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            response.StatusCode = 404;
            if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/api/Computers")
            {
                tbl_ad_stage computer = null;
                try
                {
                    computer = JsonConvert.DeserializeObject<tbl_ad_stage>(new StreamReader(context.Request.InputStream).ReadToEnd());
                }
                catch (JsonException)
                {
                }
                response.StatusCode = 400;
                if (computer != null)
                {
                    using (var db = new assetdbEntities())
                    {
                        db.tbl_ad_stage.Add(computer);
                        db.SaveChanges();
                    }
                    response.StatusCode = 201;
                }
            }
            response.Close();
        }
    }
}
