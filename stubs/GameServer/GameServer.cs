// Stand-in for the game's server (the title data the game reads at start through PlayfabManager): the
// store's current version of the game and the videos to promote. No server is reached here: it answers
// from server.json in Application.persistentDataPath when there is one, and with nothing otherwise.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class GameServer
{
    /// The answer, in the form of server.json: {"currentStoreVersion": "1.1", "youtubeContent": {"VIDEO_ID": "title"}}.
    public class Answer
    {
        public string currentStoreVersion { get; set; }
        public Dictionary<string, string> youtubeContent { get; set; }
    }

    /// The answer in server.json, or null when there is no such file.
    public static Answer Ask()
    {
        string file = Path.Combine(Application.persistentDataPath, "server.json");
        return File.Exists(file) ? JsonSerializer.Deserialize<Answer>(File.ReadAllText(file)) : null;
    }
}
