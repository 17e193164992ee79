// Stand-ins for Firebase Auth and Analytics; the Realtime Database reads the JSON file FIREBASE_DATABASE names.
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance = new();

        public Task<AuthResult> SignInAnonymouslyAsync() => Task.FromResult(new AuthResult(new FirebaseUser(Guid.NewGuid().ToString())));
    }

    public record AuthResult(FirebaseUser User);

    public record FirebaseUser(string UserId);
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetUserProperty(string name, string property) => Console.WriteLine("User property " + name + ": " + property);
    }
}

namespace Firebase.Messaging
{
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance = new();
        public DatabaseReference GetReference(string path) => new(path);
    }

    public record DatabaseReference(string path)
    {
        /// <summary>
        /// Looks up only a top-level key, whereas Firebase treats slashes in the path as nested
        /// children.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync() => Task.Run(() => new DataSnapshot(
            JsonNode.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("FIREBASE_DATABASE")))?[path]?.ToString()));
    }

    public record DataSnapshot(object Value);
}
