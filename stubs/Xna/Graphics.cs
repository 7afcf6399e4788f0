// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics: a device that draws nothing. It keeps,
// for the current frame (from one Clear to the next), each draw call: the primitive type, the
// vertices, the effect with its technique and a copy of its parameter values (textures included),
// so that a test can read what was drawn. Assets loaded through ContentManager are blank
// placeholders: a Texture2D takes its size from the PNG header, a Model has one mesh with one
// part, an Effect makes its parameters and techniques on first use.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum ShaderProfile { VS_2_0, PS_2_0 }
    public enum MultiSampleType { None, FourSamples }
    public enum SurfaceFormat { Color }
    public enum DeviceType { Hardware }
    public enum PrimitiveType { TriangleList, TriangleStrip }

    public interface IGraphicsDeviceService { GraphicsDevice GraphicsDevice { get; } }

    [Serializable]
    public struct Color
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }
        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }
        public Color(byte r, byte g, byte b, byte a) : this() { R = r; G = g; B = b; A = a; }
        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }
        public Color(Vector4 v) : this(v.X, v.Y, v.Z, v.W) { }
        static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }
        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static bool operator ==(Color a, Color b) { return a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Color && ((Color)obj) == this; }
        public override int GetHashCode() { return (R << 24) | (G << 16) | (B << 8) | A; }
        public override string ToString() { return "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}"; }
    }

    public class DisplayMode { public SurfaceFormat Format { get { return SurfaceFormat.Color; } } }

    public class GraphicsAdapter
    {
        public static readonly GraphicsAdapter DefaultAdapter = new GraphicsAdapter();
        public DisplayMode CurrentDisplayMode { get { return new DisplayMode(); } }
        /// <summary>The stand-in device offers four samples with one quality level.</summary>
        public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat format, bool isFullScreen, MultiSampleType sampleType, out int qualityLevels)
        {
            qualityLevels = 1;
            return true;
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
    }

    /// <summary>Stand-in only: one draw call as the device received it.</summary>
    public class DrawCall
    {
        public PrimitiveType PrimitiveType;
        public int PrimitiveCount;
        public object[] Vertices;
        public Effect Effect;
        public string Technique;
        public Dictionary<string, object> Parameters;
    }

    public class GraphicsDevice
    {
        readonly List<DrawCall> drawCalls = new List<DrawCall>();
        internal Effect activeEffect;

        public GraphicsDevice(GraphicsAdapter adapter, PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            Vertices = new VertexStreamCollection();
        }
        public PresentationParameters PresentationParameters { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexStreamCollection Vertices { get; private set; }
        /// <summary>Stand-in only: the draw calls since the last Clear.</summary>
        public List<DrawCall> DrawCalls { get { return drawCalls; } }

        /// <summary>
        /// Ignores the color and only empties the list of draw calls; XNA fills the render target
        /// with the color.
        /// </summary>
        public void Clear(Color color) { drawCalls.Clear(); }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
            int count = primitiveType == PrimitiveType.TriangleList ? primitiveCount * 3 : primitiveCount + 2;
            object[] vertices = new object[count];
            Array.Copy(vertexData, vertexOffset, vertices, 0, count);
            Record(primitiveType, primitiveCount, vertices);
        }

        /// <summary>
        /// Ignores the index range and records no vertices, only the type, count and effect state.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            Record(primitiveType, primitiveCount, null);
        }

        void Record(PrimitiveType primitiveType, int primitiveCount, object[] vertices)
        {
            if (activeEffect == null || !activeEffect.passActive)
                throw new InvalidOperationException("Draw outside an effect pass's Begin and End.");
            DrawCall call = new DrawCall();
            call.PrimitiveType = primitiveType;
            call.PrimitiveCount = primitiveCount;
            call.Vertices = vertices;
            call.Effect = activeEffect;
            call.Technique = activeEffect.CurrentTechnique.Name;
            call.Parameters = activeEffect.Parameters.Snapshot();
            drawCalls.Add(call);
        }
    }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }
        /// <summary>
        /// The offset and stride are ignored in this stub; XNA uses them to read the vertex buffer.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride) { VertexBuffer = vb; }
    }

    public class VertexStreamCollection
    {
        readonly VertexStream[] streams = { new VertexStream(), new VertexStream() };
        public VertexStream this[int index] { get { return streams[index]; } }
    }

    public struct VertexElement { }

    public class VertexDeclaration
    {
        /// <summary>
        /// The elements are ignored, so the declaration describes no layout.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public class VertexBuffer { }
    public class IndexBuffer { }

    public struct VertexPositionColorTexture
    {
        public Vector3 Position;
        public Color Color;
        public Vector2 TextureCoordinate;
        public VertexPositionColorTexture(Vector3 position, Color color, Vector2 textureCoordinate)
        {
            Position = position; Color = color; TextureCoordinate = textureCoordinate;
        }
        /// <summary>
        /// Three default elements, while XNA's array describes the position, color and texture
        /// coordinate.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[3];
    }

    public abstract class Texture { }

    public class Texture2D : Texture
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        internal Texture2D(int width, int height) { Width = width; Height = height; }
        /// <summary>Reads the size from the PNG's IHDR chunk (a blank placeholder).</summary>
        internal static Texture2D FromPng(string path)
        {
            byte[] head = new byte[24];
            using (FileStream stream = File.OpenRead(path))
            {
                if (stream.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
                    throw new Microsoft.Xna.Framework.Content.ContentLoadException("Not a PNG texture: " + path);
            }
            return new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
        }
        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }

    public class Texture3D : Texture { }
    public class TextureCube : Texture { }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { }
    }

    public class EffectParameter
    {
        internal EffectParameter(string name) { Name = name; }
        public string Name { get; private set; }
        internal object value;
        public void SetValue(int value) { this.value = value; }
        public void SetValue(float value) { this.value = value; }
        public void SetValue(Vector2 value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Vector4 value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
    }

    public class EffectParameterCollection
    {
        readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();
        /// <summary>A blank effect declares every parameter that is asked for.</summary>
        public EffectParameter this[string name]
        {
            // XNA returns null for a name the effect does not declare; here any name succeeds.
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                    parameters[name] = parameter = new EffectParameter(name);
                return parameter;
            }
        }
        internal Dictionary<string, object> Snapshot()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (KeyValuePair<string, EffectParameter> item in parameters)
                if (item.Value.value != null) values[item.Key] = item.Value.value;
            return values;
        }
    }

    public class EffectPass
    {
        readonly Effect effect;
        internal EffectPass(Effect effect) { this.effect = effect; }
        public void Begin()
        {
            if (!effect.begun) throw new InvalidOperationException("EffectPass.Begin outside Effect.Begin.");
            effect.passActive = true;
        }
        public void End() { effect.passActive = false; }
    }

    public class EffectPassCollection
    {
        readonly EffectPass[] passes;
        internal EffectPassCollection(Effect effect) { passes = new EffectPass[] { new EffectPass(effect) }; }
        public EffectPass this[int index] { get { return passes[index]; } }
        public IEnumerator<EffectPass> GetEnumerator() { return ((IEnumerable<EffectPass>)passes).GetEnumerator(); }
    }

    public class EffectTechnique
    {
        internal EffectTechnique(Effect effect, string name) { Name = name; Passes = new EffectPassCollection(effect); }
        public string Name { get; private set; }
        public EffectPassCollection Passes { get; private set; }
    }

    public class EffectTechniqueCollection
    {
        readonly Effect effect;
        readonly Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();
        internal EffectTechniqueCollection(Effect effect) { this.effect = effect; }
        /// <summary>A blank effect holds every technique that is asked for.</summary>
        public EffectTechnique this[string name]
        {
            // XNA returns null for a technique the effect does not have; here any name succeeds.
            get
            {
                EffectTechnique technique;
                if (!techniques.TryGetValue(name, out technique))
                    techniques[name] = technique = new EffectTechnique(effect, name);
                return technique;
            }
        }
    }

    public class Effect
    {
        readonly GraphicsDevice graphicsDevice;
        EffectTechnique currentTechnique;
        internal bool begun, passActive;

        internal Effect(GraphicsDevice graphicsDevice, string name)
        {
            this.graphicsDevice = graphicsDevice;
            Name = name;
            Parameters = new EffectParameterCollection();
            Techniques = new EffectTechniqueCollection(this);
        }
        /// <summary>Stand-in only: the asset name the effect was loaded from.</summary>
        public string Name { get; private set; }
        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechniqueCollection Techniques { get; private set; }
        /// <summary>Until one is set, the current technique is the effect's first, "Default".</summary>
        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique ?? (currentTechnique = Techniques["Default"]); }
            set { currentTechnique = value; }
        }
        public void Begin()
        {
            if (begun) throw new InvalidOperationException("Effect.Begin twice without End.");
            begun = true;
            graphicsDevice.activeEffect = this;
        }
        public void End()
        {
            begun = false;
            passActive = false;
            if (graphicsDevice.activeEffect == this) graphicsDevice.activeEffect = null;
        }
        /// <summary>
        /// Empty here; in XNA it applies parameter changes made inside an active pass, while this
        /// stub snapshots parameters at each draw anyway.
        /// </summary>
        public void CommitChanges() { }
    }

    public class ModelMeshPart
    {
        public VertexDeclaration VertexDeclaration { get; internal set; }
        /// <summary>
        /// Fixed values in this stub; in XNA they come from the loaded model's data.
        /// </summary>
        public int StreamOffset { get { return 0; } }
        public int VertexStride { get { return 32; } }
        public int BaseVertex { get { return 0; } }
        public int NumVertices { get { return 3; } }
        public int StartIndex { get { return 0; } }
        public int PrimitiveCount { get { return 1; } }
    }

    public class ModelMeshPartCollection : System.Collections.ObjectModel.ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> list) : base(list) { }
    }

    public class ModelMesh
    {
        internal ModelMesh(GraphicsDevice device)
        {
            VertexBuffer = new VertexBuffer();
            IndexBuffer = new IndexBuffer();
            ModelMeshPart part = new ModelMeshPart();
            part.VertexDeclaration = new VertexDeclaration(device, VertexPositionColorTexture.VertexElements);
            MeshParts = new ModelMeshPartCollection(new ModelMeshPart[] { part });
        }
        public VertexBuffer VertexBuffer { get; private set; }
        public IndexBuffer IndexBuffer { get; private set; }
        public ModelMeshPartCollection MeshParts { get; private set; }
    }

    public class ModelMeshCollection : System.Collections.ObjectModel.ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> list) : base(list) { }
    }

    /// <summary>A blank placeholder model: one mesh with one part.</summary>
    public class Model
    {
        internal Model(GraphicsDevice device) { Meshes = new ModelMeshCollection(new ModelMesh[] { new ModelMesh(device) }); }
        public ModelMeshCollection Meshes { get; private set; }
    }
}

namespace Microsoft.Xna.Framework.Graphics.PackedVector
{
    /// <summary>Imported by the game's files; nothing of it is called.</summary>
    public interface IPackedVector { }
}
