/*
 * Searches a JSON OCR result for lines that contain a search text and turns each hit into a
 * time-stamped clip link. The input string is parsed into fragments, each holding events of items
 * whose region lines carry text. A match records the whole fragment's time span, not the line's
 * own. A flag shared across all loops limits each event to one result and skips the next non-null
 * event after a hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AttributeRouting;
using AttributeRouting.Web.Mvc;
using Newtonsoft.Json;
using System.Web.Configuration;

namespace Project.Areas.WebApi.Controllers
{
    public partial class WebApiController : Controller
    {
        /// <summary>
        /// Returns null rather than an empty list when there are no fragments or nothing matches.
        /// </summary>
        private static List<Result> GetSearchfile(dynamic media_result, string SearchText, string filename)
        {
            List<Result> R = new List<Result>();

            media_result = JsonConvert.DeserializeObject(media_result);
            // Starts true and is cleared on a hit. It is set again only by skipping one non-null
            // event, and it is not reset at fragment boundaries.
            bool read = true;

            if (media_result.fragments.Count != 0)
            {
                for (int i = 0; i < media_result.fragments.Count; i++)
                {
                    if (media_result.fragments[i].events == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < media_result.fragments[i].events.Count; j++)
                    {
                        if (media_result.fragments[i].events[j] == null)
                        {
                            continue;
                        }
                        if (!read)
                        {
                            read = true;
                            continue;
                        }
                        for (int k = 0; k < media_result.fragments[i].events[j].Count; k++)
                        {
                            // Once read is false, the remaining items of the current event are
                            // passed over.
                            if (media_result.fragments[i].events[j][k] == null || !read)
                            {
                                continue;
                            }
                            for (int l = 0; l < media_result.fragments[i].events[j][k].region.lines.Count; l++)
                            {
                                if (media_result.fragments[i].events[j][k].region.lines[l].text == null)
                                {
                                    continue;
                                }
                                // String.Contains is an ordinal, case-sensitive substring test.
                                if (((string)Convert.ToString(media_result.fragments[i].events[j][k].region.lines[l].text)).Contains(SearchText))
                                {
                                    // Times are in timescale ticks. For example, start 12500,
                                    // duration 3000 and timescale 1000 give 12.5 and 15.5 seconds,
                                    // so the link ends "#t=12,16" and the result holds 12 and 16.
                                    double start = (double)media_result.fragments[i].start / (double)media_result.timescale;
                                    double end = ((double)media_result.fragments[i].duration + (double)media_result.fragments[i].start) / (double)media_result.timescale;
                                    // Only the text before the first dot of filename is kept, so
                                    // "a.b.mp4" becomes "a".
                                    string url = "http://media.example/videos/" + filename.Split('.')[0] + ".ogv#t=" + Math.Floor(start) + "," + Math.Ceiling(end);
                                    read = false;
                                    R.Add(new Result() { file_name = filename.Split('.')[0], start = Convert.ToInt32(Math.Floor(start)), end = Convert.ToInt32(Math.Floor(Math.Ceiling(end))), url = url });
                                    // Leaves only the lines loop; the items loop keeps running but
                                    // skips its items through read.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                return null;
            }

            if (R.Count == 0)
            {
                return null;
            }
            return R;
        }
    }
}
