// Not a stand-in itself: the cloud copy that the Google Play Games and Amazon GameCircle stand-ins
// share; see README. Service S's copy named N is the file S_N.dat under
// Application.persistentDataPath, so it outlives save.dat; answers come on a later frame, as over a
// network, printed "[S] cloud ...".
using System;
using System.IO;
using UnityEngine;

namespace StandIns
{
    internal static class CloudFile
    {
        /// <summary>
        /// Answers the bytes kept under name, or null when there are none.
        /// </summary>
        public static void Read(string service, string name, Action<byte[]> callback)
        {
            string path = PathOf(service, name);
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : null;
            Later.Call(() =>
            {
                Console.WriteLine("[" + service + "] cloud read: " + name + (data == null ? " (none)" : " (" + data.Length + " bytes)"));
                callback(data);
            });
        }

        /// <summary>
        /// Written at once; the written message, then written (if any), come on a later frame.
        /// </summary>
        public static void Write(string service, string name, byte[] data, Action written)
        {
            File.WriteAllBytes(PathOf(service, name), data);
            Later.Call(() =>
            {
                Console.WriteLine("[" + service + "] cloud written: " + name + " (" + data.Length + " bytes)");
                if (written != null)
                {
                    written();
                }
            });
        }

        private static string PathOf(string service, string name)
        {
            return Path.Combine(Application.persistentDataPath, service + "_" + name + ".dat");
        }
    }
}
