/*
 * Appends log entries to a per-day JSON file in a Log folder under the application's startup path.
 * Each Save reads that day's whole file into a list and adds one LogInfo, tagged with the
 * assembly, class and method names of whoever called Save. It then rewrites the whole file, so
 * each save costs more as the day's log grows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CommonLib.Files;
using CommonLib.Logs.Models;
using Newtonsoft.Json;
using Application = System.Windows.Forms.Application;

namespace CommonLib.Logs {
    public class LogUtils {
        private static DirectoryInfo LogDi {
            get {
                var result = new DirectoryInfo(Application.StartupPath + "/Log");

                // The folder is created whenever it is missing, because every path is built
                // through this property.
                if (!result.Exists) result.Create();

                return result;
            }
        }

        private static FileInfo GetLogFileInfo(string fileName) {
            return new FileInfo(LogDi.FullName + "/" + fileName + ".json");
        }

        private static List<LogInfo> GetLogs(FileInfo fi) {
            if (fi.Exists) {
                // A file whose content deserializes to null still yields an empty list, so Save
                // can always append.
                return JsonConvert.DeserializeObject<List<LogInfo>>(FileUtils.ReadToEnd(fi.FullName)) ??
                       new List<LogInfo>();
            }
            return new List<LogInfo>();
        }

        public static void Save(string text) {
            // Frame 1 is the direct caller of Save. Calling Save through a helper would record the
            // helper's names instead.
            var method = new StackTrace().GetFrame(1).GetMethod();
            var assemblyName = method.ReflectedType.Assembly.GetName().Name; // Assembly Name
            var className = method.ReflectedType.Name; // Class Name
            var methodName = method.Name; // Method Name

            // The file name takes the local date, so the first save after midnight starts a new
            // file.
            var fi = GetLogFileInfo($"LogData-{DateTime.Now:yyyyMMdd}");
            var logDatas = GetLogs(fi);

            // 로그 추가
            var logData = new LogInfo {
                Date = DateTime.Now,
                AssemblyName = assemblyName,
                ClassName = className,
                MethodName = methodName,
                LogText = text
            };
            logDatas.Add(logData);

            var content = JsonConvert.SerializeObject(logDatas);

            FileUtils.WriteText(fi.FullName, content);
        }
    }
}
