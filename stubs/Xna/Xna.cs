// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework), which no registry serves and which
// cannot run here. It keeps XNA 3.1's names and shapes as the game calls them and holds only the
// members the game calls. Math is real (handed on to System.Numerics); the game loop runs Update
// and Draw at a fixed 60 Hz; the other namespaces (Graphics, Content, Audio, Input,
// GamerServices, Net) are plain stand-ins that let the game's own code run, each file saying what
// it does. Members marked "stand-in only" are not XNA's: they let a test drive the stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Game finds its device through the two services a GraphicsDeviceManager registers, so the
    /// manager must be built with the game for RunOneFrame to create a device before Initialize;
    /// Vector3 and Matrix copy their fields into System.Numerics types for each operation and back.
    /// </summary>
    public enum PlayerIndex { One, Two, Three, Four }

    public static class MathHelper
    {
        public const float TwoPi = (float)(Math.PI * 2);
        public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180.0); }
        public static float ToDegrees(float radians) { return (float)(radians * 180.0 / Math.PI); }
    }

    [Serializable]
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }

    [Serializable]
    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        internal Vector3(System.Numerics.Vector3 v) { X = v.X; Y = v.Y; Z = v.Z; }
        internal System.Numerics.Vector3 N { get { return new System.Numerics.Vector3(X, Y, Z); } }
        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 One { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }
        public static float Distance(Vector3 a, Vector3 b) { return System.Numerics.Vector3.Distance(a.N, b.N); }
        public static Vector3 Transform(Vector3 v, Matrix m) { return new Vector3(System.Numerics.Vector3.Transform(v.N, m.N)); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.N + b.N); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.N - b.N); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.N * s); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.N == b.N; }
        public static bool operator !=(Vector3 a, Vector3 b) { return a.N != b.N; }
        public override bool Equals(object obj) { return obj is Vector3 && ((Vector3)obj) == this; }
        public override int GetHashCode() { return N.GetHashCode(); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + "}"; }
    }

    [Serializable]
    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public static Vector4 Zero { get { return new Vector4(0, 0, 0, 0); } }
        public static Vector4 One { get { return new Vector4(1, 1, 1, 1); } }
        public static bool operator ==(Vector4 a, Vector4 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
        public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector4 && ((Vector4)obj) == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ W.GetHashCode(); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Z:" + Z + " W:" + W + "}"; }
    }

    /// <summary>Row-vector, right-handed matrix like XNA's; the work is done by Matrix4x4.</summary>
    [Serializable]
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;
        internal Matrix(Matrix4x4 m)
        {
            M11 = m.M11; M12 = m.M12; M13 = m.M13; M14 = m.M14;
            M21 = m.M21; M22 = m.M22; M23 = m.M23; M24 = m.M24;
            M31 = m.M31; M32 = m.M32; M33 = m.M33; M34 = m.M34;
            M41 = m.M41; M42 = m.M42; M43 = m.M43; M44 = m.M44;
        }
        internal Matrix4x4 N
        {
            get { return new Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44); }
        }
        public Vector3 Translation { get { return new Vector3(M41, M42, M43); } }
        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up) { return new Matrix(Matrix4x4.CreateLookAt(position.N, target.N, up.N)); }
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) { return new Matrix(Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far)); }
        public static Matrix CreateRotationX(float radians) { return new Matrix(Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return new Matrix(Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(Matrix4x4.CreateRotationZ(radians)); }
        public static Matrix CreateScale(Vector3 scale) { return new Matrix(Matrix4x4.CreateScale(scale.N)); }
        public static Matrix CreateTranslation(float x, float y, float z) { return new Matrix(Matrix4x4.CreateTranslation(x, y, z)); }
        public static Matrix CreateTranslation(Vector3 position) { return new Matrix(Matrix4x4.CreateTranslation(position.N)); }
        public static Matrix Invert(Matrix m)
        {
            Matrix4x4 result;
            Matrix4x4.Invert(m.N, out result);
            return new Matrix(result);
        }
        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.N * b.N); }
        public static bool operator ==(Matrix a, Matrix b) { return a.N == b.N; }
        public static bool operator !=(Matrix a, Matrix b) { return a.N != b.N; }
        public override bool Equals(object obj) { return obj is Matrix && ((Matrix)obj) == this; }
        public override int GetHashCode() { return N.GetHashCode(); }
    }

    /// <summary>
    /// GameTime carries no times in this stub, and Game hands the same instance to every Update and
    /// Draw, whereas XNA's gives elapsed and total times.
    /// </summary>
    public class GameTime { }

    public interface IGameComponent { void Initialize(); }

    public class GameComponent : IGameComponent, IDisposable
    {
        public GameComponent(Game game) { Game = game; }
        public Game Game { get; private set; }
        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        public void Dispose() { }
    }

    public class GameComponentCollection : System.Collections.ObjectModel.Collection<IGameComponent> { }

    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        /// <summary>
        /// A second AddService for a type overwrites the first in this stub, while XNA throws an
        /// ArgumentException for a type already added.
        /// </summary>
        public void AddService(Type type, object provider) { services[type] = provider; }
        public object GetService(Type type) { object o; return services.TryGetValue(type, out o) ? o : null; }
    }

    /// <summary>
    /// The game loop: Run creates the device, runs Initialize (whose base runs LoadContent), then
    /// Update and Draw at a fixed 60 Hz until Exit, then OnExiting and UnloadContent. In Run the
    /// terminal's keys drive pad one (see GamePad.ReadTerminal). A test calls RunOneFrame instead.
    /// </summary>
    public class Game : IDisposable
    {
        readonly GameServiceContainer services = new GameServiceContainer();
        readonly GameComponentCollection components = new GameComponentCollection();
        readonly ContentManager content;
        readonly GameTime gameTime = new GameTime();
        bool started, exitRequested;
        long frame;

        public Game() { content = new ContentManager(services); }
        public GameServiceContainer Services { get { return services; } }
        public GameComponentCollection Components { get { return components; } }
        public ContentManager Content { get { return content; } }
        /// <summary>
        /// IsFixedTimeStep is only stored here: Run paces at 60 Hz either way, while XNA runs a
        /// variable step when it is false.
        /// </summary>
        public bool IsFixedTimeStep { get; set; }
        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service == null ? null : service.GraphicsDevice;
            }
        }
        /// <summary>Stand-in only: true once the game has run OnExiting and UnloadContent.</summary>
        public bool HasExited { get; private set; }

        public void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!HasExited)
            {
                GamePad.ReadTerminal();
                RunOneFrame();
                long due = (frame * 1000) / 60;
                long wait = due - clock.ElapsedMilliseconds;
                if (wait > 0) System.Threading.Thread.Sleep((int)wait);
            }
        }

        /// <summary>Stand-in only: starts the game on the first call, then one Update and one Draw.</summary>
        public void RunOneFrame()
        {
            if (HasExited) return;
            if (!started)
            {
                started = true;
                IGraphicsDeviceManager manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
                if (manager != null) manager.CreateDevice();
                Initialize();
            }
            frame++;
            Update(gameTime);
            if (!exitRequested) Draw(gameTime);
            if (exitRequested)
            {
                OnExiting(this, EventArgs.Empty);
                UnloadContent();
                HasExited = true;
            }
        }

        public void Exit() { exitRequested = true; }

        protected virtual void Initialize()
        {
            foreach (IGameComponent component in components) component.Initialize();
            LoadContent();
        }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime)
        {
            foreach (IGameComponent component in components)
                if (component is GameComponent) ((GameComponent)component).Update(gameTime);
        }
        protected virtual void Draw(GameTime gameTime) { }
        protected virtual void OnExiting(object sender, EventArgs args) { }
        public void Dispose() { }
    }

    public interface IGraphicsDeviceManager { void CreateDevice(); }

    public class GraphicsDeviceInformation
    {
        public GraphicsAdapter Adapter { get; set; }
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation information) { GraphicsDeviceInformation = information; }
        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService, IGraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.Services.AddService(typeof(IGraphicsDeviceManager), this);
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }
        public GraphicsDevice GraphicsDevice { get; private set; }
        /// <summary>
        /// SynchronizeWithVerticalRetrace and the shader profiles are only stored in this stub;
        /// CreateDevice reads none of them, unlike XNA.
        /// </summary>
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public ShaderProfile MinimumVertexShaderProfile { get; set; }
        public ShaderProfile MinimumPixelShaderProfile { get; set; }
        /// <summary>
        /// The preferred sizes start at 0 in this stub, while XNA's start at 800 by 600, so a game
        /// that sets neither gets a zero-size back buffer here.
        /// </summary>
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        void IGraphicsDeviceManager.CreateDevice()
        {
            PresentationParameters pp = new PresentationParameters();
            pp.BackBufferWidth = PreferredBackBufferWidth;
            pp.BackBufferHeight = PreferredBackBufferHeight;
            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.Adapter = GraphicsAdapter.DefaultAdapter;
            information.PresentationParameters = pp;
            if (PreparingDeviceSettings != null)
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            GraphicsDevice = new GraphicsDevice(information.Adapter, pp);
        }
    }
}
