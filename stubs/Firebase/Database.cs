// Stand-in for Firebase Realtime Database (Firebase, Firebase.Database): values written are kept in
// PLAYER_SERVER/firebase.json as path → value, shared by every device on the machine and read and
// written whole under a file lock; each write prints one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    /// <summary>The project's server side: the file of written values.</summary>
    static class FirebaseServer
    {
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

        internal static void Write(string path, object value)
        {
            string file = Path.Combine(EngineLoop.ServerFolder, "firebase.json");
            using (FileStream stream = Open(file))
            {
                var values = stream.Length == 0 ? new SortedDictionary<string, JsonElement>()
                    : JsonSerializer.Deserialize<SortedDictionary<string, JsonElement>>(stream);
                values[path] = JsonSerializer.SerializeToElement(value);
                stream.SetLength(0);
                JsonSerializer.Serialize(stream, values, Indented);
            }
            Console.Out.WriteLine("Firebase: " + path + " = " + JsonSerializer.Serialize(value, Plain));
        }

        /// <summary>Opens the file for this process alone, waiting while another holds it.</summary>
        static FileStream Open(string file)
        {
            while (true)
            {
                try { return new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { Thread.Sleep(10); }
            }
        }
    }
}

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference GetReference(string path) { return new DatabaseReference(path.Trim('/')); }
    }

    public sealed class DatabaseReference
    {
        static readonly System.Random random = new System.Random();
        readonly string path;
        internal DatabaseReference(string path) { this.path = path; }

        /// <summary>A child under a new key that sorts after the keys pushed before it.</summary>
        public DatabaseReference Push()
        {
            return new DatabaseReference(path + "/-" + DateTime.UtcNow.Ticks.ToString("x") + random.Next(0x10000).ToString("x4"));
        }

        public Task SetValueAsync(object value)
        {
            FirebaseServer.Write(path, value);
            return Task.CompletedTask;
        }
    }
}
