/*
 * Searches video metadata files kept in S3 for a phrase and collects the matching scenes.
 * GetResult picks an S3 folder by search mode ("ocr" or "emotion") and lists its files. It
 * downloads each file over HTTP from the media URL, not through the S3 client, and hands the text
 * to GetSearchfile or GetFaceSearchfile. Each non-null match is added to the MediaResult that is
 * returned.
 */
using Amazon;
using Amazon.S3;
using Amazon.S3.IO;
using AttributeRouting.Web.Mvc;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Configuration;
using System.Web.Mvc;

namespace Project.Areas.WebApi.Controllers
{
    public partial class WebApiController : Controller
    {
        // S3にあるファイルを走査して検索フレーズの文がある場合該当の動画シーンを返す
        private static MediaResult GetResult(string search_pattern, string search_mode)
        {
            var path = "";
            var awsAccessKey = "YOUR_AWS_ACCESS_KEY";
            var awsSecretKey = "YOUR_AWS_SECRET_KEY";
            var bucket_name = "media-bucket";

            var media_result = new MediaResult();
            // Creating the list up front means a search with no hits returns an empty list rather
            // than null.
            media_result.result = new List<object>(); // 定義しなくても宣言する事が必要

            var serviceUrl = WebConfigurationManager.AppSettings["S3ServiceUrl"];
            var mediaUrl = WebConfigurationManager.AppSettings["MediaUrl"] ?? "http://media-bucket.example/";
            // When S3ServiceUrl is set, the client talks to that endpoint with path-style
            // addressing; otherwise it uses the ap-northeast-1 region.
            var client = serviceUrl == null
                ? new AmazonS3Client(awsAccessKey, awsSecretKey, RegionEndpoint.APNortheast1) // 利用する地域ID
                : new AmazonS3Client(awsAccessKey, awsSecretKey, new AmazonS3Config { ServiceURL = serviceUrl, ForcePathStyle = true });
            S3DirectoryInfo directory = null;
            if (search_mode == "ocr")
            {
                directory = new S3DirectoryInfo(client, bucket_name, @"videos-ocr");
                // ここでバケット内のファイルを読み込みイテレータに格納
            }
            if (search_mode == "emotion")
            {
                directory = new S3DirectoryInfo(client, bucket_name, @"videos-faceemotion");
                // ここでバケット内のファイルを読み込みイテレータに格納
            }

            // Only the listing goes through S3, and each name is turned into a download URL below;
            // for example, mode "ocr" and file "a.json" give mediaUrl + "videos-ocr/a.json".
            foreach (var file in directory.GetFileSystemInfos())
            {
                if (search_mode == "ocr")
                {
                    path = mediaUrl + "videos-ocr/" + file.Name;

                    dynamic text;
                    // The whole file is read into one string before it is searched.
                    using (var fileStream = new WebClient())
                    using (var reader = new StreamReader(fileStream.OpenRead(path)))
                        text = reader.ReadToEnd();
                    // 動画に字幕(OCR)がある場合
                    if (GetSearchfile(text, search_pattern, file.Name) != null)
                    {
                        // リザルトへ追加
                        media_result.result.Add(GetSearchfile(text, search_pattern, file.Name));
                    }
                }
                if (search_mode == "emotion")
                {
                    path = mediaUrl + "videos-faceemotion/" + file.Name;

                    dynamic text;
                    using (var fileStream = new WebClient())
                    using (var reader = new StreamReader(fileStream.OpenRead(path)))
                        text = reader.ReadToEnd();
                    // 動画に感情がある場合
                    if (GetFaceSearchfile(text, search_pattern, file.Name) != null)
                    {
                        // リザルトへ追加
                        media_result.result.Add(GetFaceSearchfile(text, search_pattern, file.Name));
                    }
                }
            }
            // Hits are in the order the listing returned the files.
            return media_result;
        }
    }
}
