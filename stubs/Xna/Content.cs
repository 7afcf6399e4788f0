// Stand-in for XNA 3.1's ContentManager: Load<T> finds the asset's file (any extension) under the
// program's folder and RootDirectory, or throws ContentLoadException as XNA does. The XML assets
// (XNA's XML content format, List<string> and Dictionary<string,string>) are read for real; the
// graphics assets are blank placeholders (see Graphics.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager : IDisposable
    {
        readonly IServiceProvider serviceProvider;
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            RootDirectory = "";
        }
        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            object asset;
            if (loaded.TryGetValue(assetName, out asset)) return (T)asset;
            string path = Find(assetName);
            if (typeof(T) == typeof(List<string>))
                asset = ReadItems(path, "List[System.String]").ConvertAll(item => item.Value);
            else if (typeof(T) == typeof(Dictionary<string, string>))
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                foreach (XElement item in ReadItems(path, "Dictionary[System.String,System.String]"))
                    dictionary.Add((string)item.Element("Key"), (string)item.Element("Value"));
                asset = dictionary;
            }
            else if (typeof(T) == typeof(Texture2D)) asset = Texture2D.FromPng(path);
            else if (typeof(T) == typeof(Texture3D)) asset = new Texture3D();
            else if (typeof(T) == typeof(TextureCube)) asset = new TextureCube();
            else if (typeof(T) == typeof(Model)) asset = new Model(Device());
            else if (typeof(T) == typeof(Effect)) asset = new Effect(Device(), assetName);
            else throw new ContentLoadException("Unsupported asset type " + typeof(T).Name + ": " + assetName);
            loaded[assetName] = asset;
            return (T)asset;
        }

        /// <summary>
        /// Any file whose name without extension matches is accepted, whereas XNA loads only the
        /// compiled .xnb file.
        /// </summary>
        string Find(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName.Replace('\\', '/'));
            string folder = Path.GetDirectoryName(path);
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder))
                    if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) || file == path)
                        return file;
            throw new ContentLoadException("File not found: " + assetName);
        }

        static List<XElement> ReadItems(string path, string type)
        {
            XElement asset = XDocument.Load(path).Root.Element("Asset");
            if (asset == null || !((string)asset.Attribute("Type")).EndsWith(type))
                throw new ContentLoadException("Not an XNA XML asset of type " + type + ": " + path);
            return new List<XElement>(asset.Elements("Item"));
        }

        GraphicsDevice Device()
        {
            IGraphicsDeviceService service = (IGraphicsDeviceService)serviceProvider.GetService(typeof(IGraphicsDeviceService));
            if (service == null || service.GraphicsDevice == null)
                throw new InvalidOperationException("No graphics device to load graphics content.");
            return service.GraphicsDevice;
        }

        /// <summary>
        /// Does nothing here, while XNA's ContentManager.Dispose unloads and disposes the assets it
        /// loaded.
        /// </summary>
        public void Dispose() { }
    }
}
