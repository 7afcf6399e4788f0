/*
 * Drives a small enemy. After a spawn delay and fade-in it swoops from the right side in to X 160
 * and back out along a half sine over 120 frames, then signals its end by returning true from
 * Move. Its Z lane is chosen by the param given to Initialize. It cannot be hit for 30 frames
 * after becoming active. It has 4 life, and the fatal hit plays sound and an effect, returns it to
 * its cache and awards 1000 points.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace TormeBex
{
    public class GameObjectEnemy_S0007 : GameObjectBase
    {
        float drawAlpha;
        int wait;
        /// <summary>
        /// Frames of hit immunity; they count down only once wait has reached 0.
        /// </summary>
        int collisionWait;
        /// <summary>
        /// Length of the swoop in frames; set on the field and not reset by Initialize.
        /// </summary>
        int frame = 120;
        int frameCnt;
        /// <summary>
        /// Initialize never resets this field.
        /// </summary>
        AttackExecutor attack;

        Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
        Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        public GameObjectEnemy_S0007() : base() { }

        // 初期化
        public void Initialize(GameCore gameCore, int wait, int param)
        {
            position.X = 368.0f;
            position.Y = 0.0f;
            // Lanes are 45 apart: param 0 gives Z -135, param 3 gives 0, param 6 gives 135.
            position.Z = (param - 3) * 45;

            rotation.X = 0.0f;
            rotation.Y = 270.0f;
            rotation.Z = 0.0f;

            scale.X = 1.0f;
            scale.Y = 1.0f;
            scale.Z = 1.0f;

            life = 4;

            drawAlpha = 0.0f;
            this.wait = wait;

            // 30 frames of immunity after the enemy becomes active.
            collisionWait = 30;
            frameCnt = 0;

            CalculateMatrix(gameCore);
        }// Initialize()

        // 移動
        public override bool Move(GameCore gameCore)
        {
            if (0 < wait) wait--;

            if (60 < wait)
            {
                drawAlpha = 0.0f;
                return false;
            }

            if (0 != wait) drawAlpha = 1.0f - (float)wait / 60.0f;
            else drawAlpha = 1.0f;

            if (wait == 0)
            {
                // This counts down in the same frames as the motion, so immunity ends 30 frames
                // into the swoop.
                if (0 < collisionWait) collisionWait--;
                // 移動
                float param = (float)frameCnt / (float)frame;

                // X = 384 - sin(param * 180) * 224. Param 0 gives 384, param 0.5 gives 160, and
                // param 1 gives roughly 384 again.
                position.X = -((float)Math.Sin(MathHelper.ToRadians(param * 180.0f)) * 224.0f) + 384.0f;

                // On the frame frameCnt equals 120 the final position is written, then true is
                // returned; frameCnt stops advancing there.
                if (frameCnt == frame) return true;
                frameCnt++;
            }

            return false;
        }// Move()

        // 描画
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            if (drawAlpha == 0.0f) return;

            CalculateMatrix(gameCore);
            Effect effect = gameCore.effectPhong;
            renderColor.W = drawAlpha;

            // データの更新
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(renderColor);

            // 描画
            effect.CurrentTechnique = effect.Techniques["Phong"];
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy00, gameCore.materialSetEnemy00);
        }//Draw()

        public override bool CollisionCheck(
            GameCore gameCore, GameObjectBase gameObject)
        {
            if (wait > 0) return false;

            // Immunity blocks every collision check, whatever object is tested.
            if (collisionWait > 0) return false;

            float distance =
                gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);

            // Threshold 24 * 24 = 576, using the same 24 as the collision region box.
            if (distance <= 24.0f * 24.0f) return true;
            else return false;
        }//CollisionCheck()

        public override bool Collision(
            GameCore gameCore, GameObjectBase gameObject)
        {
            int attackPower;
            // Attack objects deal their own power; anything else counts as 1.
            if (gameObject is GameObjectAttack)
                attackPower = ((GameObjectAttack)gameObject).GetPower();
            else attackPower = 1;

            life -= attackPower;
            // With life 4, two hits of power 2 destroy it; the first gives 10 points.
            if (0 < life)
            {
                gameCore.audioManager.RequestPlay("se_hit");
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);

                return false;
            }
            else
            {
                // Fatal hit: sound, explosion effect, return to the cache and a 1000-point score
                // event; only here does Collision return true.
                gameCore.audioManager.RequestPlay("se_enemy_destroy_1");
                gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(
                    gameCore, position, gameCore.textureVolumeRenderingFlameR);

                // キャッシュ登録
                gameCore.gameObjectSet.gameObjectCacheEnemy_S0007.Cache(this);

                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 1000);

                return true;
            }
        }//Collision()

        public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
        {
            // The region spans ±24 around X and Z; each corner is converted by the base overload.
            GetCollisionRegion(position.X - 24, position.Z - 24, out startX, out startY);
            GetCollisionRegion(position.X + 24, position.Z + 24, out endX, out endY);
        }//GetCollisionRegion

        private void CalculateMatrix(GameCore gameCore)
        {
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }//CalculateMatrix
    }//GameObjectEnemy_S0007
}//TormeBex
