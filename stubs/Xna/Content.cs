// A stand-in for the XNA Framework 3.1: it loads textures from name.png, effects from name.fx and
// songs from name.wav under RootDirectory beside the program.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            if (!loaded.TryGetValue(assetName, out object asset))
            {
                string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
                try
                {
                    asset = typeof(T) == typeof(Effect) ? new Effect(File.ReadAllText(path + ".fx"))
                          : typeof(T) == typeof(Song) ? new Song(path + ".wav")
                          : ReadTexture(File.ReadAllBytes(path + ".png"));
                }
                catch (IOException e)
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message);
                }
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        // A PNG's width and height are the first two big-endian ints of its IHDR chunk.
        static Texture2D ReadTexture(byte[] png)
        {
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                                 BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }
}
