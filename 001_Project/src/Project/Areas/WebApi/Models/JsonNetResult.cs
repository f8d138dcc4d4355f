using System.Web.Mvc;
using Newtonsoft.Json;

namespace Project.Areas.WebApi.Models
{
    /// <summary>
    /// A JSON response written by Json.NET, which reads the dynamic objects the area works with.
    /// </summary>
    public class JsonNetResult : ActionResult
    {
        public object Data { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "application/json";
            response.Write(JsonConvert.SerializeObject(Data));
        }
    }
}

namespace Project.Areas.WebApi
{
    using Project.Areas.WebApi.Models;

    public static class JsonNetExtensions
    {
        public static ActionResult JsonNet(this Controller controller, object data = null)
        {
            return new JsonNetResult { Data = data };
        }
    }
}
