/*
 * Exposes the controller's web API routes: a root route that answers with a JSON-wrapped "SUCCESS"
 * string, plus ocr and emotion routes that pass the caller's search pattern with a fixed category
 * to GetResult. Result and MediaResult are nested data shapes kept beside these routes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using AttributeRouting;
using AttributeRouting.Web.Mvc;
using RouteAttribute = AttributeRouting.Web.Mvc.RouteAttribute;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;


namespace Project.Areas.WebApi.Controllers
{
    public partial class WebApiController : Controller
    {
        [RouteAttribute("/")]
        public ActionResult Index()
        {
            string res = "SUCCESS";
            return this.JsonNet(res);
        }//index route

        public class Result
        {
            public string file_name { get; set; }
            public int start { get; set; }
            public int end { get; set; }
            public string url { get; set; } 
        }

        public class MediaResult
        {
            public List<Object> result { get; set; }
        }

        [RouteAttribute("ocr")] 
        public string ocr_query(string search_pattern)
        {  
            // Returns the Json.NET text itself as a string rather than an ActionResult, so this
            // route builds its response differently from Index.
            return JsonConvert.SerializeObject(GetResult(search_pattern, "ocr"));
                
        }

        [RouteAttribute("emotion")]
        public string emo_query(string search_pattern)
        {
            // Same path as ocr_query; only the category string handed to GetResult differs.
            return JsonConvert.SerializeObject(GetResult(search_pattern, "emotion"));

        }

        [RouteAttribute("annotations")]
        public ActionResult Annotation()
        {
            return this.JsonNet();
        }
    }
}
