/*
 * Drives the lightning effect for bullet drawing. Initialize takes the effect from the game core
 * and caches its parameter handles; it must run before any setter or Begin. Begin sets an opaque
 * white render color, selects the "Lightning" technique and loads the core's view and projection
 * matrices, then hands off to the base class. The world matrix and the texture are set through
 * their own setters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class CustomDrawManager_Bullet : CustomDrawManager
	{
        // Effect
        private EffectParameter matrixWorld;
        private EffectParameter matrixView;
        private EffectParameter matrixProjection;
        private EffectParameter texture;
        private EffectParameter renderColor;

        public void Initialize(GameCore gameCore)
        {
            // Effect
            effect = gameCore.effectLightning;
            // The parameters are looked up once here, so the setters write through cached handles
            // instead of searching by name on every draw.
            matrixWorld = effect.Parameters["matWorld"];
            matrixView = effect.Parameters["matView"];
            matrixProjection = effect.Parameters["matProjection"];
            texture = effect.Parameters["tex0_Tex"];
            renderColor = effect.Parameters["renderColor"];
        }

        // Parameters
        public void SetMatrixWorld(Matrix matrixWorld)
        {
            this.matrixWorld.SetValue(matrixWorld);
        }

        public void SetMatrixView(Matrix matrixView)
        {
            this.matrixView.SetValue(matrixView);
        }

        public void SetMatrixProjection(Matrix matrixProjection)
        {
            this.matrixProjection.SetValue(matrixProjection);
        }

        public void SetTexture(Texture2D texture)
        {
            this.texture.SetValue(texture);
        }

        public override void Begin(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, Model model)
        {
            // Parameter
            this.renderColor.SetValue(Vector4.One);

            // Effect
            this.effect.CurrentTechnique = this.effect.Techniques["Lightning"];
            SetMatrixView(gameCore.matrixView);
            SetMatrixProjection(gameCore.matrixProjection);

            base.Begin(graphics, content, gameCore, model);
        }
	}
}
