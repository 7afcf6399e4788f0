/*
 * Hosts the game in the XNA Game loop and hands each stage to GameCore: setup, content load and
 * unload, per-frame update and draw, and exit. GameCore is built in the constructor with the
 * graphics manager, a content manager and this game, so it exists before any of these callbacks
 * run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TormeBex;

namespace ignition
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ContentManager content;
        SpriteBatch spriteBatch;
        GameCore gameCore;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);
            Content.RootDirectory = "Content";
            gameCore = new TormeBex.GameCore(graphics, content, this);
        }

        protected override void Initialize()
        {
            #region gameCore
            gameCore.Initialize();
            #endregion

            // base.Initialize runs LoadContent, so gameCore.Initialize finishes before its
            // graphics content is loaded.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            
            #region gameCore
            gameCore.LoadGraphicsContent(true);
            #endregion
        }

        protected override void UnloadContent()
        {
            #region gameCore
            gameCore.UnloadGraphicsContent(true);
            #endregion
        }

        /// <summary>
        /// GameCore asks to quit by returning GameCoreReturnVal.Exit from Update; Exit then ends
        /// the game loop.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            #region gameCore
            if (gameCore.Update(gameTime) == GameCoreReturnVal.Exit)
                this.Exit();
            #endregion

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The buffer is cleared to black before GameCore draws, so each frame starts empty.
            GraphicsDevice.Clear(Color.Black);

            #region gameCore
            gameCore.Draw(gameTime);
            #endregion

            base.Draw(gameTime);
        }

        protected override void OnExiting(object sender, EventArgs args)
        {
            // GameCore gets the exit notice before the base class handles it.
            gameCore.OnExiting(sender, args);

            base.OnExiting(sender, args);
        }
    }
}
