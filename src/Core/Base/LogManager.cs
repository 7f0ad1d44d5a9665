/*
 * Appends each Unity log message to Log/Game.log under the release resource root, as one "[type]
 * message" line with no stack trace. Initialize must follow PathUtils.Initialize, which sets that
 * root.
 */
using System.IO;
using UnityEngine;

namespace Selrifen.Core.Base
{
    public class LogManager
    {
        public static readonly LogManager Instance = new LogManager();
        private string _logPath;

        public void Initialize()
        {
            _logPath = PathUtils.GetReleaseResRootPath() + "/Log/Game.log";
            // AppendAllText creates no missing folder, so the folder is made here.
            Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
            // Removed first so that a second call writes no line twice.
            Application.logMessageReceived -= OnLogMessage;
            Application.logMessageReceived += OnLogMessage;
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type) =>
            File.AppendAllText(_logPath, "[" + type + "] " + condition + "\n");
    }
}
