/*
 * Scans a face-detection JSON result for faces whose emotion distribution gives exactly 1 to the
 * searched emotion. For each match, it turns the time span of that fragment into a Result with
 * whole-second bounds and a playback URL. The parsed document must have fragments with start and
 * duration in timescale units. Each fragment's events are lists of faces, and each face carries a
 * windowFaceDistribution. A local flag links the inner loops, so after a match the scan of event
 * lists stops early.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Project.Areas.WebApi.Models;
using System.Web.Mvc;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.Runtime;
using Amazon;
using Newtonsoft.Json;

namespace Project.Areas.WebApi.Controllers
{
    public partial class WebApiController : Controller
    {


        /// <summary>
        /// Returns null when the result has no fragments at all. Returns an empty list when
        /// fragments exist but nothing matches, so callers must handle both cases.
        /// </summary>
        private static List<Result> GetFaceSearchfile(dynamic media_result, String SearchText,string filename)
        {
            string emotValue = "" ;
            List<Result> arrFaceMatch = new List<Result>();
            // The incoming value is a JSON string. It is replaced by the parsed dynamic object, so
            // every later lookup works on parsed tokens.
            media_result = JsonConvert.DeserializeObject(media_result);
            List<String> expressions = new List<String>();
            var firstIteration = true;
            if (media_result["fragments"].Count != 0)
            {
                for (var i = 0;i < media_result["fragments"].Count; i++)
                {
                    if (media_result["fragments"][i]["events"] != null)
                    {
                        for (var j= 0; j < media_result["fragments"][i]["events"].Count; j++)
                        {
                            if (media_result["fragments"][i]["events"][j] != null)
                            {
                                // Only a match sets the flag to false. The next non-null event
                                // list reached then clears it and leaves the events loop of
                                // whichever fragment is being scanned, so that list and all later
                                // lists in that fragment are skipped.
                                if (firstIteration == false)
                                {
                                    firstIteration = true;
                                    break;
                                }

                                for (var k = 0; k < media_result["fragments"][i]["events"][j].Count; k++)
                                {
                                    // Each face starts with no emotion. The checks below run in
                                    // sequence, so if several fields equal 1 the last one tested
                                    // wins, and happiness takes precedence over all.
                                    emotValue = "";
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.neutral == 1)
                                    {
                                        emotValue = "neutral";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.contempt == 1)
                                    {
                                        emotValue = "contempt";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.fear == 1)
                                    {
                                        emotValue = "fear";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.disgust == 1)
                                    {
                                        emotValue = "disgust";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.anger == 1)
                                    {
                                        emotValue = "anger";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.sadness == 1)
                                    {
                                        emotValue = "sadness";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.surprise == 1)
                                    {
                                        emotValue = "surprise";
                                    }
                                    if (media_result["fragments"][i]["events"][j][k].windowFaceDistribution.happiness == 1)
                                    {
                                        emotValue = "happiness";
                                    }

                                    if (SearchText == emotValue)
                                    {
                                        // Fragment times are in timescale ticks, and dividing
                                        // gives seconds. With start 45000, duration 30000 and
                                        // timescale 30000, start is 1.5 and end is 2.5.
                                        double start = ((double)media_result["fragments"][i].start / (double)media_result["timescale"]);
                                        double end = (((double)media_result["fragments"][i].duration + (double)media_result["fragments"][i].start) / (double)media_result["timescale"]);
                                        // Bounds are widened outward to whole seconds: 1.5 floors
                                        // to 1 and 2.5 ceils to 3, so the clip covers the whole
                                        // fragment.
                                        int int_start = Convert.ToInt32(Math.Floor(start));
                                        int int_end = Convert.ToInt32(Math.Ceiling(end));
                                        // Only the text before the first dot of the file name is
                                        // kept, so clip.v2.mp4 becomes clip. The URL then adds a
                                        // #t=start,end media fragment for the .ogv copy.
                                        String str_url = "http://video-storage.example/videos/" + (filename.Split('.'))[0]+".ogv#t=" + Math.Floor(start) + "," + Math.Ceiling(end) + "";
                                        // Each matching face adds its own entry, so two matching
                                        // faces in one event list give two Results with the same
                                        // span.
                                        arrFaceMatch.Add(new Result { file_name = (filename.Split('.'))[0], start = int_start, end = int_end, url = str_url });
                                        firstIteration = false;
                                    }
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
            return arrFaceMatch;
        }
    
                    
    }
}
