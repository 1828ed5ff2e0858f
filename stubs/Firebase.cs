// Stand-in for Firebase Storage: keeps objects as files under a local folder (GAME_CLOUD_STORAGE_PATH).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

        public StorageReference GetReferenceFromUrl(string url)
        {
            // gs://bucket/path is kept as bucket/path under the storage folder.
            return new StorageReference(url.Substring("gs://".Length).Trim('/'));
        }
    }

    public class StorageReference
    {
        readonly string path;

        internal StorageReference(string path)
        {
            this.path = path;
        }

        static string Root => Environment.GetEnvironmentVariable("GAME_CLOUD_STORAGE_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ClubManager-cloud");

        string FilePath => Path.Combine(Root, path);

        public StorageReference Child(string path)
        {
            return new StorageReference(this.path + "/" + path.Trim('/'));
        }

        public Task<byte[]> GetBytesAsync(long maxDownloadSizeBytes)
        {
            return Task.Run(() =>
            {
                var file = new FileInfo(FilePath);
                if (!file.Exists) throw new IOException("Object does not exist at location gs://" + path);
                if (file.Length > maxDownloadSizeBytes)
                    throw new IOException("Object gs://" + path + " is " + file.Length + " bytes, more than the limit of " + maxDownloadSizeBytes);
                return File.ReadAllBytes(file.FullName);
            });
        }

        /// <summary>
        /// This stub ignores the metadata change, progress handler and previous session URI and
        /// simply writes a local file, while the Firebase SDK applies the metadata, reports upload
        /// progress and can resume a session.
        /// </summary>
        public Task<StorageMetadata> PutBytesAsync(byte[] bytes, MetadataChange customMetadata, IProgress<UploadState> progressHandler,
            CancellationToken cancelToken, Uri previousSessionUri)
        {
            return Task.Run(() =>
            {
                string file = Path.GetFullPath(FilePath);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, bytes);
                return new StorageMetadata(new Uri(file));
            }, cancelToken);
        }
    }

    public class StorageMetadata
    {
        internal StorageMetadata(Uri downloadUrl)
        {
            DownloadUrl = downloadUrl;
        }

        public Uri DownloadUrl { get; }
    }

    public class MetadataChange { }

    public class UploadState { }
}

namespace Firebase.Auth
{
    internal static class AuthPlaceholder { }
}
