/*
 * Animates a short-lived textured sprite effect. Initialize sets its position, rotation, start and
 * end scale and color, an easing curve and a frame count. Each Move call blends scale and color
 * from the start values toward the end values by the eased fraction of frames elapsed, then
 * rebuilds the world matrix. Draw passes that matrix, the camera matrices, the texture and the
 * blended color to gameCore's effectLightning shader and draws gameCore.modelSprite3D. Once the
 * frame count is reached, Move hands the object to the gameObjectSet effect cache and returns
 * true, and it never reports a collision.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    //****************************************************************************
    //****************************************************************************
    public class GameObjectEffect_ID0000 : GameObjectBase
    {
        //************************************************************************
        private Vector4             renderColor = new Vector4( 1, 1, 1, 1 );
        /// <summary>
        /// Start and end scale for the blend; Move writes the inherited scale between them each
        /// frame, and renderColor is blended the same way between the two colors below.
        /// </summary>
        private Vector3             scaleFrom = new Vector3( 0, 0, 0 );
        private Vector3             scaleTo = new Vector3( 0, 0, 0 );
        private Vector4             renderColorFrom = new Vector4( 0, 0, 0, 0 );
        private Vector4             renderColorTo = new Vector4( 0, 0, 0, 0 );
        /// <summary>
        /// Easing applied to the elapsed fraction in Move; any value other than Sin or Cos behaves
        /// as Linear.
        /// </summary>
        private Curve               curve;
        /// <summary>
        /// Number of Move calls that blend before the effect ends; dispFrameCnt counts up from 0
        /// toward it.
        /// </summary>
        private int                 dispFrame;
        private int                 dispFrameCnt;
        private Texture2D           texture;

        //************************************************************************
        public GameObjectEffect_ID0000()
        {
        }

        //************************************************************************
        public void Initialize( GameCore gameCore,
                                Vector3 position, Vector3 rotation,
                                Vector3 scaleFrom, Vector3 scaleTo,
                                Vector4 renderColorFrom, Vector4 renderColorTo,
                                Curve curve, int dispFrame, Texture2D texture )
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;

            this.rotation.X = rotation.X;
            this.rotation.Y = rotation.Y;
            this.rotation.Z = rotation.Z;
            
            // scale starts at scaleFrom so the matrix built at the end of Initialize already shows
            // the start size.
            this.scale.X = scaleFrom.X;
            this.scale.Y = scaleFrom.Y;
            this.scale.Z = scaleFrom.Z;

            this.scaleFrom.X = scaleFrom.X;
            this.scaleFrom.Y = scaleFrom.Y;
            this.scaleFrom.Z = scaleFrom.Z;

            this.scaleTo.X = scaleTo.X;
            this.scaleTo.Y = scaleTo.Y;
            this.scaleTo.Z = scaleTo.Z;

            this.renderColorFrom.X = renderColorFrom.X;
            this.renderColorFrom.Y = renderColorFrom.Y;
            this.renderColorFrom.Z = renderColorFrom.Z;
            this.renderColorFrom.W = renderColorFrom.W;

            this.renderColorTo.X = renderColorTo.X;
            this.renderColorTo.Y = renderColorTo.Y;
            this.renderColorTo.Z = renderColorTo.Z;
            this.renderColorTo.W = renderColorTo.W;

            // Vector4 is a struct, so renderColor gets its own copy and blending it never alters
            // renderColorFrom.
            this.renderColor = renderColorFrom;

            this.curve = curve;
            this.dispFrame = dispFrame;
            // Starting at 0 makes the first Move blend at rate 0, which gives exactly the from
            // values.
            this.dispFrameCnt = 0;
            this.texture = texture;

            CalculateMatrix( gameCore );
        }

        //************************************************************************
        public override bool Move( GameCore gameCore )
        {
            // Ends on the call after the last blend: with dispFrame 4, Move blends at counts 0 to
            // 3 and the fifth call caches the object and returns true; a dispFrame of 0 ends on
            // the first call.
            if( dispFrameCnt == dispFrame ) {
                gameCore.gameObjectSet.gameObjectCacheEffect_ID0000.Cache( this );
                return true;
            }

            // The largest fraction ever blended is (dispFrame-1)/dispFrame, e.g. 0.75 for
            // dispFrame 4, because the counter equals dispFrame only on the ending call.
            float rate = ( float )dispFrameCnt / ( float )dispFrame;
            // Sin rises fast then slows, Cos starts slow then speeds up: at rate 0.5, Sin gives
            // sin 45° ≈ 0.707, Cos gives 1 - cos 45° ≈ 0.293, and Linear keeps 0.5.
            if( curve == Curve.Sin ) {
                rate = ( float )Math.Sin( MathHelper.ToRadians( rate * 90.0f ) );
            } else if( curve == Curve.Cos ) {
                rate = 1.0f - ( float )Math.Cos( MathHelper.ToRadians( rate * 90.0f ) );
            }

            // Linear interpolation by rate: scaleFrom 1, scaleTo 3 and rate 0.5 give (3 - 1) * 0.5
            // + 1 = 2.
            scale.X = ( scaleTo.X - scaleFrom.X ) * rate + scaleFrom.X;
            scale.Y = ( scaleTo.Y - scaleFrom.Y ) * rate + scaleFrom.Y;
            scale.Z = ( scaleTo.Z - scaleFrom.Z ) * rate + scaleFrom.Z;

            renderColor.X = ( renderColorTo.X - renderColorFrom.X ) * rate + renderColorFrom.X;
            renderColor.Y = ( renderColorTo.Y - renderColorFrom.Y ) * rate + renderColorFrom.Y;
            renderColor.Z = ( renderColorTo.Z - renderColorFrom.Z ) * rate + renderColorFrom.Z;
            renderColor.W = ( renderColorTo.W - renderColorFrom.W ) * rate + renderColorFrom.W;

            dispFrameCnt++;

            CalculateMatrix( gameCore );

            return false;
        }

        //************************************************************************
        public override void Draw( GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore )
        {
            Effect effect = gameCore.effectLightning;

            effect.Parameters[ "matWorld" ].SetValue( matrixWorld );
            effect.Parameters[ "matView" ].SetValue( gameCore.matrixView );
            effect.Parameters[ "matProjection" ].SetValue( gameCore.matrixProjection );
            effect.Parameters[ "tex0_Tex" ].SetValue( texture );

            effect.Parameters[ "renderColor" ].SetValue( renderColor );

            effect.CurrentTechnique = effect.Techniques[ "Lightning" ];
            gameCore.drawManager.DrawModel( graphics, content, effect, gameCore.modelSprite3D );
        }

        //************************************************************************
        public override bool CollisionCheck( GameCore gameCore,
                                             GameObjectBase gameObject )
        {
            // The effect never reports a collision with any object.
            return false;
        }

        //************************************************************************
        public override bool Collision( GameCore gameCore, GameObjectBase gameObject )
        {
            return false;
        }

        //************************************************************************
        private void CalculateMatrix( GameCore gameCore )
        {
            // XNA multiplies row vectors, so the leftmost matrix acts first: scale, then rotation
            // about Y, X and Z (converted from degrees), then the inverse view matrix, then
            // translation to position.
            Matrix matrixFinal =    Matrix.CreateScale( scale ) *
                                    Matrix.CreateRotationY( MathHelper.ToRadians( rotation.Y ) ) *
                                    Matrix.CreateRotationX( MathHelper.ToRadians( rotation.X ) ) *
                                    Matrix.CreateRotationZ( MathHelper.ToRadians( rotation.Z ) );
            matrixWorld = matrixFinal * gameCore.matrixViewInverse * Matrix.CreateTranslation( position );
        }

        //************************************************************************
        public enum Curve : int
        {
            Linear = 0,
            Cos = 1,
            Sin = 2,
        }
    }
}
