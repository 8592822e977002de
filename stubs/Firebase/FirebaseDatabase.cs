// Stand-in for the Firebase realtime database (not rebuilt): one in-memory JSON tree per database URL, kept for the whole process like the cloud.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        private static readonly Dictionary<string, FirebaseDatabase> databases = new Dictionary<string, FirebaseDatabase>();

        internal readonly JsonObject root = new JsonObject();

        /// <summary>The database at the default app's URL.</summary>
        public static FirebaseDatabase DefaultInstance
        {
            get
            {
                lock (databases)
                {
                    FirebaseDatabase database;
                    if (!databases.TryGetValue(FirebaseApp.DefaultInstance.databaseUrl, out database))
                    {
                        database = new FirebaseDatabase();
                        databases[FirebaseApp.DefaultInstance.databaseUrl] = database;
                    }
                    return database;
                }
            }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, new string[0]); }
        }
    }

    public sealed class DatabaseReference
    {
        private readonly FirebaseDatabase database;
        private readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(database, path.Concat(pathString.Split('/', StringSplitOptions.RemoveEmptyEntries)).ToArray());
        }

        /// <summary>
        /// Replaces the value here, making the parents on the way. Like the SDK's local copy, later
        /// reads see the write at once.
        /// </summary>
        public Task SetRawJsonValueAsync(string json)
        {
            JsonNode value = JsonNode.Parse(json);
            lock (database.root)
            {
                JsonObject parent = database.root;
                foreach (string key in path.Take(path.Length - 1))
                {
                    if (!(parent[key] is JsonObject))
                    {
                        parent[key] = new JsonObject();
                    }
                    parent = (JsonObject)parent[key];
                }
                parent[path[path.Length - 1]] = value;
            }
            return Task.CompletedTask;
        }

        /// <summary>Reads the value here on a pool thread.</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            return Task.Run(() =>
            {
                lock (database.root)
                {
                    JsonNode node = database.root;
                    foreach (string key in path)
                    {
                        node = node is JsonObject ? node[key] : null;
                    }
                    return new DataSnapshot(node == null ? null : node.ToJsonString());
                }
            });
        }
    }

    public sealed class DataSnapshot
    {
        private readonly string json;

        internal DataSnapshot(string json)
        {
            this.json = json;
        }

        /// <summary>The value as JSON, or null when nothing is there.</summary>
        public string GetRawJsonValue()
        {
            return json;
        }
    }
}
